/// <summary>
/// A fighter's in-battle sounds, played through AudioHandle.
/// </summary>
public enum SoundIndex
{
    JUMP,
    TELEPORT,
    DASH_STEED,
    AURA,
    KI_CHARGE_START,
    KI_CHARGE_LOOP,
    POWER_TIME_0,
    HIT_3,
    GROUND_SMASH,
    SMASH_DIE,
    HIT_GROUND_LIE_DOWN,
    COUNTER,
    NORMAL_MOVE,
    SKILL_2,
    SUPERSTAR_ONE_3,
    KAMEHAMEHA_CHARGE,
    FINAL_SKILL_LAUNCH
}
