using System;

/// <summary>Registers the project's Lua bindings; LuaScriptMgr.Start finds it by reflection.</summary>
public static class LuaBinder
{
    public static void Bind(IntPtr L)
    {
        Battle_BattleLuaWrap.Register(L);
    }
}
