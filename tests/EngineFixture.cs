using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test starts from an empty engine and a save folder of its own.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string saveFolder;

    protected EngineTest()
    {
        saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveFolder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        Engine.Reset();
        UnityEngine.Random.InitState(1234);
    }

    /// <summary>Destroys every object and drops cached prefs, as a new start of the program does.</summary>
    protected void Restart()
    {
        Engine.Reset();
    }

    protected static void RunFrames(int count, float seconds = 1f / 30f)
    {
        for (int i = 0; i < count; i++)
            Engine.RunFrame(seconds);
    }

    public void Dispose()
    {
        Engine.Reset();
        try
        {
            Directory.Delete(saveFolder, true);
        }
        catch (IOException)
        {
        }
    }
}
