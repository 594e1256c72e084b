/// <summary>
/// Build indexes of the scenes. Scene 0 is the boot scene.
/// </summary>
public static class SceneIndex
{
    public const int MainScene = 1;
    public const int Battle = 2;
}
