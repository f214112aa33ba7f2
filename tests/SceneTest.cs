using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test plays the example's scene, with PlayerPrefs in a temporary file.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected const string Clues = "Canvas/Inventory/Clues/";
    protected const string Dossier = "Canvas/Inventory/Dossier/";
    protected const string Dialogue = "Canvas/Dialogue/";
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

    protected static string ClueCell(int index)
    {
        return $"{Clues}Content/ClueCell(Clone)#{index}/";
    }

    public void Dispose()
    {
        EngineHost.Quit();
        File.Delete(prefsPath);
    }
}
