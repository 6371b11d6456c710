// Runs the host on a fresh engine with player prefs in a temporary file; the tests drive it with
// the host's own commands and read what it printed.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game : IDisposable
{
    public readonly StringWriter output = new StringWriter();
    public readonly Host host;
    readonly string prefsFile = Path.GetTempFileName();

    public Game()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsFile);
        PlayerPrefs.Reload();
        host = new Host(output);
    }

    /// <summary>Starts a scene after the prefs are set.</summary>
    public Game Start(string scene) { host.Start(scene); return this; }

    /// <summary>Runs host commands, one a line.</summary>
    public Game Run(params string[] lines)
    {
        foreach (string line in lines) host.Execute(line);
        return this;
    }

    public string Printed { get { return output.ToString(); } }
    public static GameObject Find(string name) { return GameObject.Find(name); }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }
}
