/*
 * Drives a periodic Lua tick and an HTTP heartbeat, and relays pause events and the Android back
 * key. FixedUpdate counts physics steps into ticks of about one second. While IsStart is true,
 * each tick calls Lua's callTick, and every 60th tick resends the heartbeat text captured when
 * IsStart was last set. The Lua functions live in static fields. They are fetched on the first
 * IsStart assignment and cleared by Destroy, so the next assignment fetches them again.
 */
using UnityEngine;
using Engine;
using static Engine.LuaController;
using System;

public class MainTick : MonoBehaviour
{
    private int count = 0;
    private bool isStart = false;
    private int tickCount = 0;
    public static int tickMaxCount = 50;

    string sendJson = string.Empty;

    public static LuaInterface.LuaTable calLua;
    public static LuaInterface.LuaFunction callLuaFunc;

    public static LuaInterface.LuaFunction syncTimeLuaFunc;
    public static LuaInterface.LuaFunction syncTimeLuaFunc2;
    public static LuaInterface.LuaFunction onApplicationPause;

    // Use this for initialization
    void Start()
    {
        // Physics steps per second. With a fixedDeltaTime of 0.02 this gives 50, or one tick per
        // second of game time. The cast truncates, so 0.03 gives 33.
        tickMaxCount = (int)(1f / Time.fixedDeltaTime);
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is the Android back key. Only on channel "2" does it close the game through the
        // SDK.
        if (Input.GetKeyDown(KeyCode.Escape) && (Application.platform == RuntimePlatform.Android && LuaConfigInfo.getChannel() == "2"))
        {
            ChinaSDK.ExitGame();
        }
    }

    public bool IsStart
    {
        get { return isStart; }
        // Every assignment, true or false, sends a heartbeat at once. SID and TOKEN are captured
        // into sendJson here, and later heartbeats reuse that text until the property is set
        // again.
        set
        {
            isStart = value;
            JsonSendData jsonSendData = new JsonSendData();
            jsonSendData.sid = NetHttp.SID;
            jsonSendData.token = NetHttp.TOKEN;
            sendJson = LitJson.JsonMapper.ToJson(jsonSendData);
            Dabuger.Dabug.Log("sendJason sid == " + jsonSendData.sid);
            S2.manHttp.doHttpConn(3001, sendJson, null, onHeartbeatAnswer);

            // Runs once until Destroy clears calLua. callTick is also invoked here, so Lua gets a
            // first tick at once.
            if (calLua == null)
            {
                var lua = LuaMgr.lua;
                calLua = lua["call_lua_obj"] as LuaInterface.LuaTable;
                callLuaFunc = calLua["callTick"] as LuaInterface.LuaFunction;
                LuaController.Instance.callFunction(callLuaFunc);

                onApplicationPause = calLua["onApplicationPause"] as LuaInterface.LuaFunction;
                syncTimeLuaFunc = calLua["syncAllTime"] as LuaInterface.LuaFunction;
                syncTimeLuaFunc2 = calLua["syncAllTime2"] as LuaInterface.LuaFunction;
            }
        }
    }

    private class JsonSendData
    {
        public long sid;
        public long token;
    }

    void FixedUpdate()
    {
        tickCount++;

        // Counting steps rather than time means a slowed or paused FixedUpdate delays ticks in
        // step.
        if (tickCount >= tickMaxCount)
        {
            tick();
            tickCount = 0;
        }
    }

    private void tick()
    {
        if (isStart)
        {
            count++;
            LuaController.Instance.callFunction(callLuaFunc);
            // At one tick per second this resends the heartbeat about once a minute.
            if (count >= 60)
            {
                S2.manHttp.doHttpConn(3001, sendJson, null, onHeartbeatAnswer);
                count = 0;
            }
        }
    }

    private void onHeartbeatAnswer(UnityEngine.Object o, string response)
    {
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(response);
        Dabuger.Dabug.Log("tick:" + response);
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Dabuger.Dabug.Log("游戏暂停 一切停止");
            if (onApplicationPause != null)
            {
                // Lua receives 1 for a pause and 0 for a resume. Nothing is sent until IsStart has
                // first loaded the Lua functions.
                LuaController.Instance.callFunction(onApplicationPause, null, 1);
            }
        }
        else
        {
            Debug.Log("游戏开始  万物生机");
            if (onApplicationPause != null)
            {
                LuaController.Instance.callFunction(onApplicationPause, null, 0);
            }
        }
    }

    void OnApplicationFocus(bool isFocus)
    {
        
    }

    public static void Destroy()
    {
        calLua = null;
        callLuaFunc = null;
        syncTimeLuaFunc = null;
        syncTimeLuaFunc2 = null;
        onApplicationPause = null;
    }
}
