using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// HTTP requests to the game and door servers. A request is a form POST with the fields "cmd"
/// (the command number) and "data" (its JSON text); the answer text goes to the C# callback or
/// the Lua function. A failed request answers the text ERROR_HEAD + the error.
/// </summary>
public class NetHttp : MonoBehaviour
{
    public delegate void defineDeleMethod(UnityEngine.Object o, string callback);

    const string ERROR_HEAD = "httpError:";

    public static NetHttp Instance { get; set; }
    public static string HTTP_DOOR_URL = string.Empty;
    public static string HTTP_URL = string.Empty;
    public static string HTTP_UPDATE_URL = string.Empty;
    public static long SID;
    public static long TOKEN;
    public static Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

    static LuaFunction luaCallBack;
    static LuaFunction luaErrorBack;

    void Awake()
    {
        Instance = this;
    }

    public void setURLS(Configs.GameConfig conf)
    {
        HTTP_DOOR_URL = conf.urlInfo.doorUrl;
        HTTP_URL = conf.urlInfo.gameUrl;
        HTTP_UPDATE_URL = conf.urlInfo.updateUrl;
    }

    /// <summary>
    /// Takes the URLs from a Lua table with the GameConfig names doorUrl, gameUrl and updateUrl;
    /// a missing key keeps its URL.
    /// </summary>
    public static void setHTTP_URL(LuaTable urls)
    {
        HTTP_DOOR_URL = urls["doorUrl"] as string ?? HTTP_DOOR_URL;
        HTTP_URL = urls["gameUrl"] as string ?? HTTP_URL;
        HTTP_UPDATE_URL = urls["updateUrl"] as string ?? HTTP_UPDATE_URL;
    }

    public void doHttpConn(int cmd, string json, UnityEngine.Object obj, defineDeleMethod callback)
    {
        StartCoroutine(send(HTTP_URL, cmd, json, obj, callback));
    }

    public void doDoorHttpConn(int cmd, string json, UnityEngine.Object obj, defineDeleMethod callback)
    {
        StartCoroutine(send(HTTP_DOOR_URL, cmd, json, obj, callback));
    }

    /// <summary>
    /// The Lua functions luaSend answers to: callBack(cmd, text, tbl) on success,
    /// errorBack(cmd, text, tbl) when the request failed.
    /// </summary>
    public static void setLuaCallBackFunc(LuaFunction callBack, LuaFunction errorBack)
    {
        luaCallBack = callBack;
        luaErrorBack = errorBack;
    }

    /// <summary>
    /// Sends cmd to the door server when isDoor, else to the game server; tbl goes back to Lua
    /// with the answer.
    /// </summary>
    public static void luaSend(int cmd, string json, LuaTable tbl, bool isDoor)
    {
        Instance.StartCoroutine(Instance.send(isDoor ? HTTP_DOOR_URL : HTTP_URL, cmd, json, null, (o, text) =>
        {
            LuaFunction func = Instance.isHttpError(text) ? luaErrorBack : luaCallBack;
            if (func != null)
                func.Call(cmd, text, tbl);
        }));
    }

    public bool isHttpError(string text)
    {
        return text == null || text.StartsWith(ERROR_HEAD);
    }

    public void SetKongLog(string log)
    {
        Dabuger.Dabug.Log("[net] " + log);
    }

    IEnumerator send(string url, int cmd, string json, UnityEngine.Object obj, defineDeleMethod callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("cmd", cmd);
        form.AddField("data", json);
        using (WWW www = new WWW(url, form))
        {
            yield return www;

            responseHeaders = www.responseHeaders;
            string text = www.text;
            if (www.error != null)
            {
                text = ERROR_HEAD + www.error;
                Dabuger.Dabug.LogError("[net] " + cmd + " " + url + " " + text);
            }
            if (callback != null)
                callback(obj, text);
        }
    }
}
