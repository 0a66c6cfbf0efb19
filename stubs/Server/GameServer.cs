// Stand-in for the game's servers (not shipped): the door, game and update endpoints on
// 127.0.0.1, answering what NetHttp (src/NetHttp.cs) and S2 (src/Arts.cs) ask.
//   POST /door/ and /game/, form fields cmd and data (JSON): door 1001 version check,
//   door 1999 debug report, game 3001 heartbeat; the answer is JSON.
//   GET /update/<platform>/FileSize.txt: name, md5 and size lines for each file of that folder;
//   GET /update/<path>: the file.
// The update folder holds <platform>/versions.txt, one step a line: "<version> A <file>" (the
// file, in that folder, is new or changed), "<version> D <file>" (removed), "<version> F <url>"
// (clients below that version must install a new package from url).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public static class GameServer
{
    static int Main(string[] args)
    {
        int port = 8765;
        string update = "update";
        bool debug = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
            else if (args[i] == "--update" && i + 1 < args.Length) update = args[++i];
            else if (args[i] == "--debug") debug = true;
            else { Console.Error.WriteLine("usage: Server [--port N] [--update DIR] [--debug]"); return 2; }
        }
        Start(port, update, debug);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    /// <summary>Serves http://127.0.0.1:port/ from the update folder until the listener is
    /// stopped; port 0 takes a free one (read it from the listener's prefix). isDebug in the
    /// 1001 answer is 1 when debug is set.</summary>
    public static HttpListener Start(int port, string update, bool debug = false)
    {
        if (port == 0)
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        update = Path.GetFullPath(update);
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("[server] http://127.0.0.1:" + port + "/ update folder " + update);
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                Handle(c, update, debug);
            }
        });
        return listener;
    }

    static void Handle(HttpListenerContext c, string update, bool debug)
    {
        string path = c.Request.Url.AbsolutePath;
        byte[] body;
        try
        {
            if (path.StartsWith("/update/"))
                body = UpdateFile(update, Uri.UnescapeDataString(path.Substring("/update/".Length)));
            else
            {
                var form = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
                int.TryParse(form["cmd"], out int cmd);
                JsonNode data = JsonNode.Parse(form["data"] ?? "{}");
                Console.WriteLine("[server] " + path + " " + cmd + " " + form["data"]);
                JsonNode answer = (path, cmd) switch
                {
                    ("/door/", 1001) => VersionCheck(update, (int)data["version"], (string)data["deviceMode"], debug),
                    ("/door/", 1999) => new JsonObject { ["cmd"] = cmd },
                    ("/game/", 3001) => new JsonObject { ["cmd"] = cmd, ["sid"] = (long)data["sid"], ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() },
                    _ => throw new FileNotFoundException("no command " + cmd + " at " + path),
                };
                c.Response.ContentType = "application/json; charset=utf-8";
                body = Encoding.UTF8.GetBytes(answer.ToJsonString());
            }
        }
        catch (Exception e)
        {
            c.Response.StatusCode = e is FileNotFoundException || e is DirectoryNotFoundException ? 404 : 400;
            body = Encoding.UTF8.GetBytes(e.Message);
            Console.WriteLine("[server] " + path + " " + c.Response.StatusCode + " " + e.Message);
        }
        c.Response.OutputStream.Write(body);
        c.Response.Close();
    }

    /// <summary>The 1001 answer for a client at version on platform: the folder's version, and
    /// either the force-update URL or the files changed since the client's version, each with
    /// its last action ("A" fetch, "D" delete) and its path under /update/.</summary>
    static JsonObject VersionCheck(string update, int version, string platform, bool debug)
    {
        string manifest = Path.Combine(update, platform, "versions.txt");
        var steps = (File.Exists(manifest) ? File.ReadAllLines(manifest) : new string[0])
            .Where(l => l.Trim() != "").Select(l => l.Trim().Split(' ', 3))
            .Select(s => (version: int.Parse(s[0]), action: s[1], target: s[2])).OrderBy(s => s.version).ToList();
        string force = steps.LastOrDefault(s => s.action == "F" && version < s.version).target ?? "";
        var files = steps.Where(s => force == "" && s.action != "F" && s.version > version).GroupBy(s => s.target)
            .Select(g => (JsonNode)new JsonObject { ["file"] = platform + "/" + g.Key, ["action"] = g.Last().action });
        return new JsonObject
        {
            ["forceUpdataHttp"] = force,
            ["isDebug"] = debug ? 1 : 0,
            ["version"] = steps.Select(s => s.version).DefaultIfEmpty(0).Max(),
            ["files"] = new JsonArray(files.ToArray()),
        };
    }

    static byte[] UpdateFile(string update, string path)
    {
        string platform = Path.GetDirectoryName(path);
        if (Path.GetFileName(path) != "FileSize.txt" || platform == "")
            return File.ReadAllBytes(Path.Combine(update, path));
        var text = new StringBuilder();
        foreach (string f in Directory.GetFiles(Path.Combine(update, platform)).OrderBy(f => f, StringComparer.Ordinal))
            if (Path.GetFileName(f) != "versions.txt")
                text.Append(Path.GetFileName(f) + "\n" + Convert.ToHexStringLower(MD5.HashData(File.ReadAllBytes(f))) + "\n" + new FileInfo(f).Length + "\n");
        return Encoding.UTF8.GetBytes(text.ToString());
    }
}
