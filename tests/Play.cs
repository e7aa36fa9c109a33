using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Starts each test as a new run of the game, on example/'s scenes.</summary>
public static class Play
{
    // Every static of the game and its stand-ins as it was before any test ran.
    static readonly Dictionary<FieldInfo, object> initial = typeof(SaveGame).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));

    public static StringWriter log;

    /// <summary>A new run, with its own save folder, not yet started.</summary>
    public static void Reset()
    {
        foreach (KeyValuePair<FieldInfo, object> f in initial)
            f.Key.SetValue(null, f.Value);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        log = new StringWriter();
        Console.SetOut(log);
    }

    public static void Start()
    {
        Reset();
        Program.Start();
    }

    /// <summary>Types the commands and returns the last status line.</summary>
    public static string Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
        return Program.Status();
    }

    public static T Find<T>(string objectName = null) where T : Component
    {
        return PlayerLoop.live.OfType<T>().First(c => objectName == null || c.gameObject.name == objectName);
    }
}
