/// <summary>
/// The ultimate: it costs kiCost, charges for chargeEnergyTime with prepareFx and auraFx shown,
/// then fires projectile; the state ends at endTime.
/// </summary>
[System.Serializable]
public class UltimateMoveData
{
    public float kiCost;
    public float chargeEnergyTime;
    public float endTime;
    public EffectSpawnData[] prepareFx;
    public EffectSpawnData[] auraFx;
    public EffectSpawnData projectile;
}
