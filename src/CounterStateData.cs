/// <summary>
/// The counter: a lunge at spd, slowed by friction, for moveTime seconds, then projectiles and
/// particle effects spawned by their timeCreate until counterTime; the state ends at endTime.
/// </summary>
[System.Serializable]
public class CounterStateData
{
    public float spd;
    public float friction;
    public float moveTime;
    public float counterTime;
    public float endTime;
    public EffectSpawnData[] projectile;
    public EffectSpawnData[] particleFx;
    public EffectSpawnData[] effectPrefabs;
}
