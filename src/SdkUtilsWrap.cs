/*
 * Exposes SdkUtils to Lua as the library SdkUtils. Register builds a table of Lua-callable
 * functions and passes it to LuaScriptMgr.RegisterLib. Each function checks its argument count,
 * reads its arguments off the Lua stack by position, forwards them to the matching static SdkUtils
 * method and returns the number of values it pushed back.
 */
using System;
using LuaInterface;

public class SdkUtilsWrap
{
	static Type classType = typeof(SdkUtils);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
		new LuaMethod("GoSDKLoginPanel", GoSDKLoginPanel),
		new LuaMethod("GoSDKBuyPanel", GoSDKBuyPanel),
		new LuaMethod("SetRechargeCallBackFunc", SetRechargeCallBackFunc),
		new LuaMethod("New", _CreateSdkUtils),
		new LuaMethod("GetClassType", GetClassType),
		};

		LuaScriptMgr.RegisterLib(L, "SdkUtils", typeof(SdkUtils), regs, new LuaField[0], typeof(object));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateSdkUtils(IntPtr L)
	{
		// New takes no arguments; any argument raises a Lua error instead of constructing an
		// object.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			SdkUtils obj = new SdkUtils();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: SdkUtils.New");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GoSDKLoginPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		SdkUtils.GoSDKLoginPanel();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GoSDKBuyPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		SdkUtils.GoSDKBuyPanel(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetRechargeCallBackFunc(IntPtr L)
	{
		// The count is checked before anything is read, so a call with the wrong count fails
		// before any argument is converted.
		LuaScriptMgr.CheckArgsCount(L, 3);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaTable arg2 = LuaScriptMgr.GetLuaTable(L, 3);
		SdkUtils.SetRechargeCallBackFunc(arg0, arg1, arg2);
		return 0;
	}
}
