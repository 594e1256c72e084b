/// <summary>
/// Identifies a fighter state. Each state class sets its own value in its constructor, and the AI
/// and the hit rules compare against it.
/// </summary>
public enum StateID
{
    NullStateID,
    IdleStateID,
    MoveStateID,
    AtkComboStateID,
    DashStateID,
    BlockStateID,
    CounterStateID,
    ChargeEnergyStateID,
    NormalMoveStateID,
    UltimateMoveStateID,
    SuperMoveStateID,
    HitNormalStateID,
    HitHardStateID,
    DeadStateID,
    WinStateID
}
