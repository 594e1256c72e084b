/// <summary>
/// The ki shot: it costs kiCost, spawns particleFx and projectile at their timeCreate and ends at
/// endTime.
/// </summary>
[System.Serializable]
public class NormalMoveData
{
    public float kiCost;
    public float endTime;
    public EffectSpawnData particleFx;
    public EffectSpawnData projectile;
}
