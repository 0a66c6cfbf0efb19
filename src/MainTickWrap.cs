using System;
using LuaInterface;

/// <summary>
/// Lua binding of MainTick.IsStart, which Lua sets to start the tick once the player is in.
/// </summary>
public class MainTickWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("IsStart", get_IsStart, set_IsStart),
		};

		LuaScriptMgr.RegisterLib(L, "MainTick", typeof(MainTick), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// The tick at index 1, or the one on the kept object when Lua uses the class table
	/// (MainTick.IsStart = true).
	/// </summary>
	static MainTick GetTick(IntPtr L)
	{
		if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TUSERDATA)
		{
			return (MainTick)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MainTick");
		}
		return DontDestroy.Instance.GetComponent<MainTick>();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsStart(IntPtr L)
	{
		LuaScriptMgr.Push(L, GetTick(L).IsStart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsStart(IntPtr L)
	{
		GetTick(L).IsStart = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}
}
