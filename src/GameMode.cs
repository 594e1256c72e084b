/// <summary>
/// The four modes. The value is the mode's column in ConfigGameMode (row = difficulty * 4 + mode)
/// and the index of its button in SelectModeView.
/// </summary>
public enum GameMode
{
    STORY = 0,
    VERSUS = 1,
    SURVIVAL = 2,
    TRANING = 3
}
