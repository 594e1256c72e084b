/// <summary>
/// Kinds of casino prize. CasinoView indexes RewardImageSprites by this value, so the order matters.
/// </summary>
public enum CasinoRewardType
{
    ZENIE = 0,
    DIAMOND = 1,
    FIGHTER = 2
}
