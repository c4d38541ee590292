using System;
using System.IO;
using UnityEngine;

/// <summary>Starts the game on a scene and reads the host's commands from standard input.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "mainMenu", args.Length > 1 ? args[1] : "data");
        string line;
        while ((line = Console.In.ReadLine()) != null)
            if (!Commands.Run(line, true)) break;
    }

    /// <summary>Points the data folder at dataFolder (made if missing) and loads the scene.</summary>
    public static void Start(string scene, string dataFolder)
    {
        Directory.CreateDirectory(dataFolder);
        Application.persistentDataPath = Path.GetFullPath(dataFolder);
        Engine.sceneBuilder = Scenes.Build;
        if (!Engine.Load(scene)) Engine.Print("scene " + scene + " is not built by this host");
    }
}
