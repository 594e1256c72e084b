/// <summary>
/// Shared constant values.
/// </summary>
public static class Constant
{
    public const string NORMALSKILL_2_FD = "Normal_Skill_2_fd";
}
