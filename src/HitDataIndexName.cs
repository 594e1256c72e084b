/// <summary>
/// Names one hit of a fighter; BaseCharacter.GetHitData looks it up in the current power level's
/// hitDataList.
/// </summary>
public enum HitDataIndexName
{
    ATK_COMBO_1,
    ATK_COMBO_2,
    ATK_COMBO_3,
    ATK_COMBO_4,
    DASH_ATK,
    SUPER_ATK_1,
    SUPER_ATK_PUSH,
    PUSH_HIT,
    NORMAL_MOVE,
    ULTIMATE_MOVE_0,
    ULTIMATE_MOVE_1,
    COUNTER,
    COUNTER_ATK,
    COUNTER_SUPER_ATK
}
