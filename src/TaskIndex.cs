/// <summary>
/// What the AI is currently trying to do; None when it has no task.
/// </summary>
public enum TaskIndex
{
    None,
    WantToAtk,
    WantToStrongAtk,
    WantToCounter,
    WantToNormalMove,
    WantToUltimateMove,
    WantToChargeEnergy,
    WantToTransform
}
