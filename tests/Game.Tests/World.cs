using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the player loop in-process, as examples/Player does, without pacing.</summary>
static class World
{
    public static Log Output;

    /// <summary>The captured console: the server stand-in writes from its own threads, so reads
    /// take the writers' lock.</summary>
    public sealed class Log : StringWriter
    {
        public readonly TextWriter Sync;
        public Log() { Sync = TextWriter.Synchronized(this); }
        public override string ToString() { lock (Sync) return base.ToString(); }
    }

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
        Output = new Log();
        Console.SetOut(Output.Sync);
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

    /// <summary>Steps frames until done, for at most ten seconds of real time (network answers).</summary>
    public static bool Wait(Func<bool> done)
    {
        for (var clock = System.Diagnostics.Stopwatch.StartNew(); !done() && clock.ElapsedMilliseconds < 10000; )
            PlayerLoop.Step(1f / 60f);
        return done();
    }

    /// <summary>Starts the server stand-in on a free port with these update steps
    /// (versions.txt lines) and files.</summary>
    public static System.Net.HttpListener StartServer(string versions, params string[] files)
    {
        string update = NewDataFolder();
        Directory.CreateDirectory(Path.Combine(update, "Android"));
        File.WriteAllText(Path.Combine(update, "Android/versions.txt"), versions);
        foreach (string f in files) File.WriteAllText(Path.Combine(update, "Android", f), f);
        return GameServer.Start(0, update);
    }

    /// <summary>The first launch as the Player runs it, with GameConfig's URLs pointed at the
    /// server before S2 reads them; returns the data folder.</summary>
    public static string Boot(System.Net.HttpListener server, string untilScene = "S3")
    {
        string data = Start("S1");
        RunUntil(() => Scene == "S2");
        string config = Path.Combine(data, "GameConfig.xml");
        File.WriteAllText(config, File.ReadAllText(config).Replace("http://127.0.0.1:8765/", System.Linq.Enumerable.Single(server.Prefixes)));
        Assert.True(Wait(() => Scene == untilScene), "reached " + Scene + Output);
        RunUntil(() => false, 2);
        return data;
    }

    public static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
}
