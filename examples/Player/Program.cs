// The host's part of the game: what the Unity player does. It sets the folders, loads the first
// scene, runs frames at real time (60 a second) and turns lines on standard input into the
// player's input: click PATH, key NAME, pause, resume, lua CODE, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Reads the options, prepares the data folder, starts the game, then runs one Step per frame
    /// until a quit. An unknown option, or --scene or --data given last with no value, prints the
    /// usage and returns 2.
    /// </summary>
    static int Main(string[] args)
    {
        string scene = "S1";
        string data = Path.Combine(Directory.GetCurrentDirectory(), "playerdata");
        bool fresh = false;
        for (int i = 0; i < args.Length; i++)
        {
            // The i + 1 check makes sure a value follows, and ++i makes the loop skip that value.
            // --data is made absolute against the current directory.
            if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
            else if (args[i] == "--data" && i + 1 < args.Length) data = Path.GetFullPath(args[++i]);
            else if (args[i] == "--fresh") fresh = true;
            else { Console.Error.WriteLine("usage: Player [--scene NAME] [--data DIR] [--fresh]"); return 2; }
        }
        // --fresh removes the old folder and everything in it. CreateDirectory then makes it
        // again, and does nothing when it already exists.
        if (fresh && Directory.Exists(data)) Directory.Delete(data, true);
        Directory.CreateDirectory(data);

        string home = AppContext.BaseDirectory;
        PlayerLoop.Setup(Path.Combine(home, "Assets"), Path.Combine(home, "StreamingAssets"), data);
        Console.WriteLine("[player] data folder " + data + ", first scene " + scene);

        var input = new BlockingCollection<string>();
        // Console.ReadLine blocks, so a background thread feeds lines into the queue and the frame
        // loop never waits for input. As a background thread, it does not keep the process alive
        // once Main returns.
        new Thread(() => { string line; while ((line = Console.ReadLine()) != null) input.Add(line); }) { IsBackground = true }.Start();

        PlayerLoop.LoadFirstScene(scene);
        const float frame = 1f / 60f;
        var clock = Stopwatch.StartNew();
        // Frame n is due n/60 seconds after the clock starts. For n = 3 that is 50 ms, so with 42
        // ms gone the loop sleeps 8 ms. A late frame skips the sleep, so the loop catches up
        // without dropping any Step.
        for (long n = 1; ; n++)
        {
            // Every queued line is handled before the step, and quit returns before any further
            // stepping.
            while (input.TryTake(out string line))
                if (!Command(line.Trim())) return 0;
            PlayerLoop.Step(frame);
            if (PlayerLoop.QuitRequested) return 0;
            long wait = (long)(n * frame * 1000) - clock.ElapsedMilliseconds;
            if (wait > 0) Thread.Sleep((int)wait);
        }
    }

    /// <summary>Acts on one input line; false when the player quits.</summary>
    static bool Command(string line)
    {
        // The verb ends at the first space: "click UI Root/Button" gives the verb click and the
        // rest "UI Root/Button".
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (verb)
        {
            case "": return true;
            case "quit": return false;
            case "pause": PlayerLoop.Pause(true); return true;
            case "resume": PlayerLoop.Pause(false); return true;
            case "click":
                // GameObject.Find only returns active objects. The object is set as hovered before
                // OnClick is sent to it.
                GameObject go = GameObject.Find(rest);
                if (go == null) Console.WriteLine("[player] no active object " + rest);
                else { UICamera.hoveredObject = go; go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }
                return true;
            case "key":
                // Names match without regard to case, so "escape" gives KeyCode.Escape.
                if (Enum.TryParse(rest, true, out KeyCode key)) Input.PressKey(key);
                else Console.WriteLine("[player] unknown key " + rest);
                return true;
            case "lua":
                if (Engine.LuaController.LuaMgr == null) Console.WriteLine("[player] lua: the Lua runtime has not started yet (S3 starts it)");
                else Engine.LuaController.LuaMgr.DoString(rest);
                return true;
            default:
                Console.WriteLine("[player] commands: click PATH, key NAME, pause, resume, lua CODE, quit");
                return true;
        }
    }
}
