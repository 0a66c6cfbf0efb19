using System;

/// <summary>
/// Registers the project's C# classes in Lua; LuaScriptMgr.Start calls Bind.
/// </summary>
public static class LuaBinder
{
    public static void Bind(IntPtr L)
    {
        NetHttpWrap.Register(L);
    }
}
