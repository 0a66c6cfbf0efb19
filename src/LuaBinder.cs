/*
 * Calls Register on every wrap class for one Lua state, and each call adds one library of C#
 * members to that state. A new wrap becomes visible to scripts only once its Register call is
 * added to Bind.
 */
using System;

/// <summary>
/// Registers every Lua binding of the build; LuaScriptMgr.Start calls Bind.
/// </summary>
public static class LuaBinder
{
    /// <summary>
    /// All calls go to the same state L, one after another.
    /// </summary>
    public static void Bind(IntPtr L)
    {
        AnalyticsManagerWrap.Register(L);
        AudioPlayerWrap.Register(L);
        Battle_BattleLuaWrap.Register(L);
        BLoadingWrap.Register(L);
        ChinaSDKWrap.Register(L);
        ConsWrap.Register(L);
        CTWrap.Register(L);
        Dabuger_DabugWrap.Register(L);
        Engine_AssetLoaderWrap.Register(L);
        Engine_LuaBehaviourWrap.Register(L);
        Engine_LuaEventTriggerWrap.Register(L);
        Engine_LuaEventTrigger_TriggerWrap.Register(L);
        IAPManagerWrap.Register(L);
        LoginManagerWrap.Register(L);
        LuaConfigInfoWrap.Register(L);
        LuaUtilsWrap.Register(L);
        MainTickWrap.Register(L);
        NetHttpWrap.Register(L);
        RankingUtilityWrap.Register(L);
        SdkUtilsWrap.Register(L);
        SLoadingWrap.Register(L);
        UnityEngine_ObjectWrap.Register(L);
    }
}
