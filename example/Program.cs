/*
 * The start: loads the game's scene, then plays it from commands typed on standard input, one a
 * line, printing the screen after each.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        ExampleScene scene = ExampleScene.Load();
        Console.WriteLine(scene.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(scene.Run(line));
        }
        EngineHost.Quit();
    }
}
