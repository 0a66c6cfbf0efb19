// Stand-in for uLua's LuaInterface low-level layer (LuaDLL, LuaTypes, LuaCSFunction,
// MonoPInvokeCallbackAttribute) over KeraLua (Lua 5.4). Own code written from its callers (the
// generated *Wrap.cs bindings), not from uLua's source.
using System;
using KLua = KeraLua.Lua;

namespace LuaInterface
{
    /// <summary>Lua's basic value types, with Lua's own type codes.</summary>
    public enum LuaTypes
    {
        LUA_TNONE = -1, LUA_TNIL = 0, LUA_TBOOLEAN = 1, LUA_TLIGHTUSERDATA = 2, LUA_TNUMBER = 3,
        LUA_TSTRING = 4, LUA_TTABLE = 5, LUA_TFUNCTION = 6, LUA_TUSERDATA = 7, LUA_TTHREAD = 8,
    }

    /// <summary>A C# function callable from Lua: reads its arguments from the stack of L and
    /// returns how many results it pushed.</summary>
    public delegate int LuaCSFunction(IntPtr L);

    /// <summary>Marks a static method handed to native Lua as a callback (kept for the
    /// generated bindings; it has no effect here).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public Type type;
        public MonoPInvokeCallbackAttribute(Type t) { type = t; }
    }

    /// <summary>A Lua error raised from C#. It is thrown as a managed exception, caught by the
    /// trampoline every C# function runs in, and raised again with error() on the Lua side, so
    /// no longjmp ever crosses managed frames.</summary>
    sealed class LuaErrorException : Exception
    {
        public LuaErrorException(string message) : base(message) { }
    }

    /// <summary>The few raw Lua API calls the bindings make.</summary>
    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L) { return LuaScriptMgr.State(L).GetTop(); }

        public static LuaTypes lua_type(IntPtr L, int index) { return (LuaTypes)(int)LuaScriptMgr.State(L).Type(index); }

        /// <summary>lua_tonumber: the number at index, or 0 when it does not convert.</summary>
        public static double lua_tonumber(IntPtr L, int index) { return LuaScriptMgr.State(L).ToNumber(index); }

        /// <summary>Raises a Lua error with this message (see LuaErrorException).</summary>
        public static void luaL_error(IntPtr L, string message) { throw new LuaErrorException(message); }
    }
}
