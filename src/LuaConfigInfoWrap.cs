/*
 * Gives Lua access to the static LuaConfigInfo settings. Register publishes the setters, getters,
 * a zero-argument constructor and three read-only channel constants under the name LuaConfigInfo.
 * Each setter reads a GameConfig from slot 1 and passes it to the matching static setter. Each
 * getter takes no arguments and pushes what the static getter returns. Every wrapped call is
 * static, so scripts must use a dot rather than a colon, because a colon adds an extra argument
 * and fails the count check.
 */
using Configs;
using System;
using LuaInterface;

public class LuaConfigInfoWrap
{
	/// <summary>
	/// Cached so GetClassType can push the Type without looking it up again.
	/// </summary>
	private static Type classType = typeof(LuaConfigInfo);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("setLuaConfig", new LuaCSFunction(LuaConfigInfoWrap.setLuaConfig)),
			new LuaMethod("setChannel", new LuaCSFunction(LuaConfigInfoWrap.setChannel)),
			new LuaMethod("getChannel", new LuaCSFunction(LuaConfigInfoWrap.getChannel)),
			new LuaMethod("setLoginType", new LuaCSFunction(LuaConfigInfoWrap.setLoginType)),
			new LuaMethod("getLoginType", new LuaCSFunction(LuaConfigInfoWrap.getLoginType)),
			new LuaMethod("setChannelType", new LuaCSFunction(LuaConfigInfoWrap.setChannelType)),
			new LuaMethod("getChannelType", new LuaCSFunction(LuaConfigInfoWrap.getChannelType)),
			new LuaMethod("New", new LuaCSFunction(LuaConfigInfoWrap._CreateLuaConfigInfo)),
			new LuaMethod("GetClassType", new LuaCSFunction(LuaConfigInfoWrap.GetClassType))
		};
		// No constant has a setter, so Lua can read them but not assign them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("CONFIG_CHANNEL_CANADA", new LuaCSFunction(LuaConfigInfoWrap.get_CONFIG_CHANNEL_CANADA), null),
			new LuaField("CONFIG_CHANNEL_CHINA", new LuaCSFunction(LuaConfigInfoWrap.get_CONFIG_CHANNEL_CHINA), null),
			new LuaField("CONFIG_CHANNEL_SELF", new LuaCSFunction(LuaConfigInfoWrap.get_CONFIG_CHANNEL_SELF), null)
		};
		LuaScriptMgr.RegisterLib(L, "LuaConfigInfo", typeof(LuaConfigInfo), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateLuaConfigInfo(IntPtr L)
	{
		// Only an empty argument list creates an object. Any argument at all leads to the error
		// below.
		int count = LuaDLL.lua_gettop(L);
		if (count == 0)
		{
			LuaConfigInfo obj = new LuaConfigInfo();
			// The new instance is handed to Lua as the single result.
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: LuaConfigInfo.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaConfigInfoWrap.classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_CONFIG_CHANNEL_CANADA(IntPtr L)
	{
		// The channel constants are pushed as Lua strings, so compare them with getChannel's
		// string result. A Lua number would not equal them under ==.
		LuaScriptMgr.Push(L, "1");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_CONFIG_CHANNEL_CHINA(IntPtr L)
	{
		LuaScriptMgr.Push(L, "2");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_CONFIG_CHANNEL_SELF(IntPtr L)
	{
		LuaScriptMgr.Push(L, "3");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setLuaConfig(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Reads slot 1 as a GameConfig. setChannel, setLoginType and setChannelType read their
		// argument the same way.
		GameConfig _config = (GameConfig)LuaScriptMgr.GetNetObject(L, 1, typeof(GameConfig));
		LuaConfigInfo.setLuaConfig(_config);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setChannel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameConfig _config = (GameConfig)LuaScriptMgr.GetNetObject(L, 1, typeof(GameConfig));
		LuaConfigInfo.setChannel(_config);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int getChannel(IntPtr L)
	{
		// A count of zero means a colon call, which adds the class table as an argument, is
		// rejected.
		LuaScriptMgr.CheckArgsCount(L, 0);
		string channel = LuaConfigInfo.getChannel();
		LuaScriptMgr.Push(L, channel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setLoginType(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameConfig _config = (GameConfig)LuaScriptMgr.GetNetObject(L, 1, typeof(GameConfig));
		LuaConfigInfo.setLoginType(_config);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int getLoginType(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Unlike the channel and channel type, the login type reaches Lua as a number.
		int loginType = LuaConfigInfo.getLoginType();
		LuaScriptMgr.Push(L, loginType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setChannelType(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameConfig _config = (GameConfig)LuaScriptMgr.GetNetObject(L, 1, typeof(GameConfig));
		LuaConfigInfo.setChannelType(_config);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int getChannelType(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Pushed as a string, like getChannel, so Lua comparisons must use strings too.
		string channelType = LuaConfigInfo.getChannelType();
		LuaScriptMgr.Push(L, channelType);
		return 1;
	}
}
