using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host started on a scene with a fresh data folder; commands run without the frames' wall-clock wait.</summary>
public sealed class Game : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly string Data = Path.Combine(Path.GetTempPath(), "bells-" + Guid.NewGuid().ToString("N"));
    public readonly string Started;
    public const string Green = "RGBA(0.000, 1.000, 0.000, 1.000)";
    public const string Yellow = "RGBA(1.000, 0.922, 0.016, 1.000)";

    /// <summary>How many printed lines hold s.</summary>
    public static int Count(string text, string s) { return text.Split('\n').Count(l => l.Contains(s)); }

    public Game(string scene)
    {
        Console.SetOut(output);
        Program.Start(scene, Data);
        Started = output.ToString();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int mark = output.GetStringBuilder().Length;
        foreach (string c in commands) Commands.Run(c, false);
        return output.ToString().Substring(mark);
    }

    /// <summary>A value printed by show, e.g. Show("x", "eulerAngles") or Show("x", "Image sprite").</summary>
    public string Show(string path, string key)
    {
        string text = Run("show " + path);
        string[] k = key.Split(' ');
        string line = k.Length == 1 ? text.Split('\n')[0] : text.Split('\n').First(l => l.TrimStart().StartsWith(k[0] + " "));
        Match m = Regex.Match(line, " " + k.Last() + @"=(\([^)]*\)|RGBA\([^)]*\)|\S+)");
        Assert.True(m.Success, key + " not in " + text);
        return m.Groups[1].Value;
    }

    /// <summary>Moves and turns the Main Camera, runs the command that takes it home, and asserts it is back at the scene's place.</summary>
    public void CameraGoesHome(string command)
    {
        Run("set Main Camera Transform.position 3,4,5", "set Main Camera Transform.eulerAngles 10,20,30", command);
        Assert.Equal("(0.00, 5.00, -20.00)", Show("Main Camera", "position"));
        Assert.Equal("(0.00, 0.00, 0.00)", Show("Main Camera", "eulerAngles"));
    }

    public Vector3 Vector(string path, string key)
    {
        float[] v = Show(path, key).Trim('(', ')').Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(v[0], v[1], v[2]);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}
