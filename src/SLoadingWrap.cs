/*
 * Exposes the SLoading MonoBehaviour to Lua scripts through LuaInterface. Register builds one
 * table of method callbacks and one of field accessors, then hands both to
 * LuaScriptMgr.RegisterLib under the name "SLoading", with MonoBehaviour as the base type. Each
 * callback reads its arguments from the Lua stack by position, calls or assigns the matching
 * SLoading member, and returns how many values it pushed back. The field accessors act on static
 * members of SLoading, so every Lua reference sees one shared set of values. Register must run on
 * a Lua state before Lua code can use any of these names.
 */
using LuaInterface;

public class SLoadingWrap
{
    public SLoadingWrap()
    {
    }
    /// <summary>
    /// Computed once and pushed as-is by GetClassType.
    /// </summary>
    private static System.Type classType = typeof(SLoading);
    public static void Register(System.IntPtr L)
    {
        // Each entry maps a Lua-visible name to its callback. "New" points to a callback that only
        // raises an error, and "__eq" supplies the equality metamethod.
        LuaMethod[] regs =  new LuaMethod[] {
            new LuaMethod("LoadLevelAsync", LoadLevelAsync),
            new LuaMethod("startShowPercent", startShowPercent),
            new LuaMethod("doneLoading", doneLoading),
            new LuaMethod("hideCityObjs", hideCityObjs),
            new LuaMethod("Destroy", Destroy),
            new LuaMethod("New", _CreateSLoading),
            new LuaMethod("GetClassType", GetClassType),
            new LuaMethod("__eq", Lua_Eq),
        };

        // Each field pairs a getter with a setter, so all six can be both read and assigned from
        // Lua.
        LuaField[] fields = new LuaField[] {
            new LuaField("loadingType", get_loadingType, set_loadingType),
            new LuaField("loadingFromType", get_loadingFromType, set_loadingFromType),
            new LuaField("sceneName", get_sceneName, set_sceneName),
            new LuaField("luaData", get_luaData, set_luaData),
            new LuaField("tipMessageData", get_tipMessageData, set_tipMessageData),
            new LuaField("tickMaxCount", get_tickMaxCount, set_tickMaxCount),
        };

        LuaScriptMgr.RegisterLib(L, "SLoading", typeof(SLoading), regs, fields, typeof(UnityEngine.MonoBehaviour));
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _CreateSLoading(System.IntPtr L)
    {
        // Lua code cannot create an SLoading through New, because this call always raises a Lua
        // error.
        LuaDLL.luaL_error(L, "SLoading class does not have a constructor function");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetClassType(System.IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_loadingType(System.IntPtr L)
    {
        LuaScriptMgr.Push(L, SLoading.loadingType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_loadingFromType(System.IntPtr L)
    {
        LuaScriptMgr.Push(L, SLoading.loadingFromType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_sceneName(System.IntPtr L)
    {
        LuaScriptMgr.Push(L, SLoading.sceneName);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_luaData(System.IntPtr L)
    {
        LuaScriptMgr.Push(L, SLoading.luaData);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_tipMessageData(System.IntPtr L)
    {
        LuaScriptMgr.Push(L, SLoading.tipMessageData);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_tickMaxCount(System.IntPtr L)
    {
        LuaScriptMgr.Push(L, SLoading.tickMaxCount);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_loadingType(System.IntPtr L)
    {
        // Setters take the new value from stack position 3 and leave positions 1 and 2 unread. The
        // value is converted to the enum type before it is assigned.
        SLoading.loadingType = (SLoading.LOADING_TYPE)LuaScriptMgr.GetNetObject(L, 3, typeof(SLoading.LOADING_TYPE));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_loadingFromType(System.IntPtr L)
    {
        SLoading.loadingFromType = (SLoading.LOADING_FROM_TYPE)LuaScriptMgr.GetNetObject(L, 3, typeof(SLoading.LOADING_FROM_TYPE));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_sceneName(System.IntPtr L)
    {
        SLoading.sceneName = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_luaData(System.IntPtr L)
    {
        SLoading.luaData = LuaScriptMgr.GetLuaTable(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_tipMessageData(System.IntPtr L)
    {
        SLoading.tipMessageData = LuaScriptMgr.GetLuaTable(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_tickMaxCount(System.IntPtr L)
    {
        // The cast truncates toward zero, so 2.9 from Lua stores 2 and -1.5 stores -1.
        SLoading.tickMaxCount = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int LoadLevelAsync(System.IntPtr L)
    {
        // Exactly four arguments are required. The two numbers are truncated to int, and the two
        // tables are passed in the same order to the static LoadLevelAsync. Nothing is returned to
        // Lua.
        LuaScriptMgr.CheckArgsCount(L, 4);
        int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
        int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
        LuaInterface.LuaTable arg2 = LuaScriptMgr.GetLuaTable(L, 3);
        LuaInterface.LuaTable arg3 = LuaScriptMgr.GetLuaTable(L, 4);
        SLoading.LoadLevelAsync(arg0, arg1, arg2, arg3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int startShowPercent(System.IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // Instance methods expect the SLoading object itself at position 1, as when they are
        // called with colon syntax from Lua.
        SLoading obj = (SLoading)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SLoading");
        obj.startShowPercent();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int doneLoading(System.IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        SLoading obj = (SLoading)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SLoading");
        obj.doneLoading();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int hideCityObjs(System.IntPtr L)
    {
        // This is static and takes no arguments, so Lua calls it with dot syntax and passes no
        // self.
        LuaScriptMgr.CheckArgsCount(L, 0);
        SLoading.hideCityObjs();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Destroy(System.IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        SLoading.Destroy();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Lua_Eq(System.IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // The "as" cast yields null for any value that is not a UnityEngine.Object. Two such
        // values then compare as equal under UnityEngine.Object's == operator.
        UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = arg0 == arg1;
        // Pushes the bool result, which is why the callback returns 1.
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
