using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the player loop in-process, as examples/Player does, without pacing.</summary>
static class World
{
    public static StringWriter Output;

    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Starts the program at scene with the data folder (a fresh one when null).</summary>
    public static string Start(string scene, string data = null)
    {
        data = data ?? NewDataFolder();
        Output = new StringWriter();
        Console.SetOut(Output);
        string home = AppContext.BaseDirectory;
        PlayerLoop.Setup(Path.Combine(home, "Assets"), Path.Combine(home, "StreamingAssets"), data);
        PlayerLoop.LoadFirstScene(scene);
        return data;
    }

    public static bool RunUntil(Func<bool> done, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames && !done(); i++) PlayerLoop.Step(1f / 60f);
        return done();
    }

    public static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
}
