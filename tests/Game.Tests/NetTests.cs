using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

public class NetTests : IDisposable
{
    HttpListener server;
    string url;

    NetHttp Start(string versions)
    {
        string update = World.NewDataFolder();
        Directory.CreateDirectory(Path.Combine(update, "Android"));
        File.WriteAllText(Path.Combine(update, "Android/versions.txt"), versions);
        File.WriteAllText(Path.Combine(update, "Android/arts_b"), "abc");
        File.WriteAllText(Path.Combine(update, "Android/arts_c"), "");
        PlayerLoop.Setup(World.NewDataFolder(), World.NewDataFolder(), World.NewDataFolder());
        server = GameServer.Start(0, update);
        url = server.Prefixes.Single();
        var conf = new Configs.GameConfig();
        conf.urlInfo.doorUrl = url + "door/";
        conf.urlInfo.gameUrl = url + "game/";
        NetHttp net = new GameObject("DontDestroy").AddComponent<NetHttp>();
        NetHttp.Instance.setURLS(conf);
        return net;
    }

    public void Dispose() { server.Close(); }

    static void RunUntil(Func<bool> done)
    {
        for (var clock = Stopwatch.StartNew(); !done() && clock.ElapsedMilliseconds < 10000; ) PlayerLoop.Step(1f / 60f);
        Assert.True(done());
    }

    static string Ask(NetHttp net, int version)
    {
        string answer = null;
        net.doDoorHttpConn(1001, "{\"version\":" + version + ",\"channelType\":\"2\",\"deviceMode\":\"Android\"}", null, (o, text) => answer = text);
        RunUntil(() => answer != null);
        return answer;
    }

    [Fact]
    public void AnswersReachACSharpCallbackAndALuaFunction()
    {
        NetHttp net = Start("");
        string beat = null, failed = null;
        net.doHttpConn(3001, "{\"sid\":7,\"token\":9}", null, (o, text) => beat = text);
        net.doDoorHttpConn(3001, "{}", null, (o, text) => failed = text);
        RunUntil(() => beat != null && failed != null);
        Assert.StartsWith("{\"cmd\":3001,\"sid\":7,", beat);
        Assert.True(net.isHttpError(failed));

        NetHttp.HTTP_URL = "";
        var lua = new LuaScriptMgr();
        lua.Start();
        lua.DoString("NetHttp.setHTTP_URL({gameUrl = '" + url + "game/'})"
            + " NetHttp.Instance:doHttpConn(3001, '{\"sid\":8,\"token\":1}', nil, function(o, text) beat = text end)"
            + " NetHttp.setLuaCallBackFunc(print, function(cmd, text, t) t.failed = cmd end) box = {}"
            + " NetHttp.luaSend(3001, '{}', box, true)");
        RunUntil(() => lua.lua["beat"] != null && lua.lua["box.failed"] != null);
        Assert.StartsWith("{\"cmd\":3001,\"sid\":8,", (string)lua.lua["beat"]);
        Assert.Equal(3001.0, Convert.ToDouble(lua.lua["box.failed"]));
        lua.Destroy();
    }

    [Fact]
    public void TheServerListsTheLastChangeOfEachFileSinceTheClientVersion()
    {
        NetHttp net = Start("101 A arts_a\n101 A arts_b\n102 D arts_a\n103 A arts_c\n");
        Assert.Equal("{\"forceUpdataHttp\":\"\",\"isDebug\":0,\"version\":103,\"files\":[{\"file\":\"Android/arts_a\",\"action\":\"D\"},"
            + "{\"file\":\"Android/arts_b\",\"action\":\"A\"},{\"file\":\"Android/arts_c\",\"action\":\"A\"}]}", Ask(net, 100));
        Assert.Contains("\"files\":[{\"file\":\"Android/arts_c\",\"action\":\"A\"}]}", Ask(net, 102));
        Assert.Contains("\"files\":[]}", Ask(net, 103));
        Assert.Equal("arts_b\n900150983cd24fb0d6963f7d28e17f72\n3\narts_c\nd41d8cd98f00b204e9800998ecf8427e\n0\n",
            new WWW(url + "update/Android/FileSize.txt").text);
    }

    [Fact]
    public void ClientsBelowTheForcedVersionGetItsUrlAndNoFiles()
    {
        NetHttp net = Start("101 A arts_b\n102 F http://127.0.0.1/store\n103 A arts_c\n");
        Assert.StartsWith("{\"forceUpdataHttp\":\"http://127.0.0.1/store\",\"isDebug\":0,\"version\":103,\"files\":[]}", Ask(net, 100));
        Assert.Contains("\"forceUpdataHttp\":\"\",\"isDebug\":0,\"version\":103,\"files\":[{\"file\":\"Android/arts_c\"", Ask(net, 102));
    }
}
