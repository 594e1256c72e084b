/// <summary>
/// Music tracks that AudioManager plays by index.
/// </summary>
public enum MusicIndex
{
    MAIN,
    ARCADE,
    PREPARE
}
