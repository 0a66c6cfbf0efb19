/*
 * Checks that NetHttp delivers server answers both to C# callbacks and to Lua functions. Start
 * prepares fresh player folders and a local listener, points the door and game URLs at it and
 * creates the component. Dispose closes the listener after each test.
 */
using System;
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

public class NetTests : IDisposable
{
    HttpListener server;
    string url;

    NetHttp Start()
    {
        PlayerLoop.Setup(World.NewDataFolder(), World.NewDataFolder(), World.NewDataFolder());
        server = World.StartServer("");
        url = server.Prefixes.Single();
        var conf = new Configs.GameConfig();
        conf.urlInfo.doorUrl = url + "door/";
        conf.urlInfo.gameUrl = url + "game/";
        NetHttp net = new GameObject("DontDestroy").AddComponent<NetHttp>();
        NetHttp.Instance.setURLS(conf);
        return net;
    }

    public void Dispose() { server.Close(); }

    [Fact]
    public void AnswersReachACSharpCallbackAndALuaFunction()
    {
        NetHttp net = Start();
        string beat = null, failed = null;
        net.doHttpConn(3001, "{\"sid\":7,\"token\":9}", null, (o, text) => beat = text);
        // The door URL gets an empty JSON body, and isHttpError must recognise the text it answers
        // with as a failure.
        net.doDoorHttpConn(3001, "{}", null, (o, text) => failed = text);
        Assert.True(World.Wait(() => beat != null && failed != null));
        Assert.StartsWith("{\"cmd\":3001,\"sid\":7,", beat);
        Assert.True(net.isHttpError(failed));

        // Cleared so that the Lua pass reaches the server only if setHTTP_URL sets the game URL
        // again.
        NetHttp.HTTP_URL = "";
        var lua = new LuaScriptMgr();
        lua.Start();
        lua.DoString("NetHttp.setHTTP_URL({gameUrl = '" + url + "game/'})"
            + " NetHttp.Instance:doHttpConn(3001, '{\"sid\":8,\"token\":1}', nil, function(o, text) beat = text end)"
            + " NetHttp.setLuaCallBackFunc(print, function(cmd, text, t) t.failed = cmd end) box = {}"
            + " NetHttp.luaSend(3001, '{}', box, true)");
        Assert.True(World.Wait(() => lua.lua["beat"] != null && lua.lua["box.failed"] != null));
        Assert.StartsWith("{\"cmd\":3001,\"sid\":8,", (string)lua.lua["beat"]);
        // Lua numbers come back as doubles, hence 3001.0. The failure callback received cmd and
        // the box table as t.
        Assert.Equal(3001.0, Convert.ToDouble(lua.lua["box.failed"]));
        lua.Destroy();
    }
}
