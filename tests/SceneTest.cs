using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test plays the example's scene, with PlayerPrefs in a temporary file.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly string prefsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    protected ExampleScene Scene;

    protected SceneTest()
    {
        EngineHost.PlayerPrefsPath = prefsPath;
        Scene = ExampleScene.Load();
    }

    /// <summary>
    /// Runs the commands in order and returns the last screen.
    /// </summary>
    protected string Run(params string[] commands)
    {
        string screen = Scene.Screen();
        foreach (string command in commands)
            screen = Scene.Run(command);
        return screen;
    }

    public void Dispose()
    {
        EngineHost.Quit();
        File.Delete(prefsPath);
    }
}
