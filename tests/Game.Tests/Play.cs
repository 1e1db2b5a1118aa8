// Starts the game the way the host example does, in a fresh save folder, and drives it with the
// host's typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static string Start(string saveDir = null, params string[] args)
    {
        saveDir ??= Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        StandIn.DataPath = saveDir;
        Host.Start(args);
        return saveDir;
    }

    /// <summary>Runs typed commands; returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string command in commands) Host.Execute(command, output);
        return output.ToString();
    }

    public static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    /// <summary>From the splash to the main menu (skipping the prologue on a first launch).</summary>
    public static void ToMain()
    {
        Run("wait 0.2", "press SkipButton", "wait 1");
        Assert.Equal("Main", Scene);
    }

    /// <summary>Fresh save, main menu, Start, Level n; setup may change the saved game first.</summary>
    public static GameManager ToLevel(int n, Action<GameData> setup = null)
    {
        Start();
        ToMain();
        setup?.Invoke(GameDelegate.instance.gameData);
        Run("press StartButton", "wait 3", "press Level" + n + "Button", "wait 3");
        Assert.Equal("Level" + n, Scene);
        return GameManager.instance;
    }

    /// <summary>Runs commands; returns what they printed interleaved with the game's log.</summary>
    public static string Log(params string[] commands)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { foreach (string command in commands) Host.Execute(command, log); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    public static GameObject Find(string name) { return StandIn.Objects().FirstOrDefault(g => g.name == name); }
    public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
}
