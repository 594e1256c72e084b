/// <summary>
/// Menu sounds that AudioManager plays by index.
/// </summary>
public enum MenuSoundIndex
{
    CLICK,
    BACK,
    CHOOSE
}
