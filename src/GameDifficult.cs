/// <summary>
/// Difficulty levels. The value picks the ConfigGameMode row block and the ConfigAI rows.
/// </summary>
public enum GameDifficult
{
    EASY = 0,
    MEDIUM = 1,
    HARD = 2
}
