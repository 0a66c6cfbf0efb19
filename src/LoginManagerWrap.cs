/*
 * Exposes a LoginManager MonoBehaviour to Lua. Register builds a list of method callbacks and two
 * field accessors, then passes them to LuaScriptMgr.RegisterLib under the name LoginManager, with
 * MonoBehaviour as the base type. Each instance callback checks the argument count, takes the
 * manager from stack slot 1 and any string from slot 2, and forwards them to the LoginManager
 * member of the same name. Each callback returns how many values it pushed back to Lua. Lua cannot
 * construct the class, so scripts reach the object through the read-only Instance field.
 */
using System;
using LuaInterface;
using UnityEngine;

public class LoginManagerWrap
{
	/// <summary>
	/// Cached once so GetClassType pushes the same Type object on every call.
	/// </summary>
	private static Type classType = typeof(LoginManager);

	public static void Register(IntPtr L)
	{
		// Scripts must call these exact Lua names, including the lower-case onPay entries and the
		// __eq metamethod. Renaming a C# method does not rename its Lua entry.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Init", new LuaCSFunction(LoginManagerWrap.Init)),
			new LuaMethod("ChinaLogin", new LuaCSFunction(LoginManagerWrap.ChinaLogin)),
			new LuaMethod("ChinaLogout", new LuaCSFunction(LoginManagerWrap.ChinaLogout)),
			new LuaMethod("OnInitSuccess", new LuaCSFunction(LoginManagerWrap.OnInitSuccess)),
			new LuaMethod("OnInitFailed", new LuaCSFunction(LoginManagerWrap.OnInitFailed)),
			new LuaMethod("OnSubmitInfo", new LuaCSFunction(LoginManagerWrap.OnSubmitInfo)),
			new LuaMethod("OnLoginSuccess", new LuaCSFunction(LoginManagerWrap.OnLoginSuccess)),
			new LuaMethod("OnLogoutSuccess", new LuaCSFunction(LoginManagerWrap.OnLogoutSuccess)),
			new LuaMethod("OnOrderSuccess", new LuaCSFunction(LoginManagerWrap.OnOrderSuccess)),
			new LuaMethod("onPaySuccess", new LuaCSFunction(LoginManagerWrap.onPaySuccess)),
			new LuaMethod("onPayFailure", new LuaCSFunction(LoginManagerWrap.onPayFailure)),
			new LuaMethod("SDKErr", new LuaCSFunction(LoginManagerWrap.SDKErr)),
			new LuaMethod("SignOut", new LuaCSFunction(LoginManagerWrap.SignOut)),
			new LuaMethod("New", new LuaCSFunction(LoginManagerWrap._CreateLoginManager)),
			new LuaMethod("GetClassType", new LuaCSFunction(LoginManagerWrap.GetClassType)),
			new LuaMethod("__eq", new LuaCSFunction(LoginManagerWrap.Lua_Eq))
		};
		// Each entry pairs a getter with a setter. Instance has a null setter, so Lua can read it
		// but not assign it.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("manualSignOut", new LuaCSFunction(LoginManagerWrap.get_manualSignOut), new LuaCSFunction(LoginManagerWrap.set_manualSignOut)),
			new LuaField("Instance", new LuaCSFunction(LoginManagerWrap.get_Instance), null)
		};
		LuaScriptMgr.RegisterLib(L, "LoginManager", typeof(LoginManager), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateLoginManager(IntPtr L)
	{
		// Bound to New, so a script calling LoginManager.New gets a Lua error with this message
		// instead of an object.
		LuaDLL.luaL_error(L, "LoginManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, LoginManagerWrap.classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_manualSignOut(IntPtr L)
	{
		// Slot 1 holds the object being indexed. When it is not a LoginManager, the error depends
		// on what is there: a table means a member this binding lacks, and anything else is
		// reported as indexing nil.
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LoginManager loginManager = (LoginManager)luaObject;
		if (loginManager == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name manualSignOut");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index manualSignOut on a nil value");
			}
		}
		// Pushes the bool as the single result.
		LuaScriptMgr.Push(L, loginManager.manualSignOut);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Instance(IntPtr L)
	{
		// The field is static, so nothing is read from the stack and the current value of Instance
		// is the one result.
		LuaScriptMgr.Push(L, LoginManager.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_manualSignOut(IntPtr L)
	{
		// Uses the same receiver check as the getter, so reading and writing give the same errors.
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LoginManager loginManager = (LoginManager)luaObject;
		if (loginManager == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name manualSignOut");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index manualSignOut on a nil value");
			}
		}
		// Reads the new value from slot 3, after the object in slot 1. Slot 2 is not read.
		loginManager.manualSignOut = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		// The count includes the receiver, so a colon call such as manager:Init() with no other
		// arguments passes. GetUnityObjectSelf fetches slot 1 as the LoginManager.
		LuaScriptMgr.CheckArgsCount(L, 1);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		loginManager.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ChinaLogin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		// A count of 2 means the receiver plus this one string.
		string text = LuaScriptMgr.GetLuaString(L, 2);
		loginManager.ChinaLogin(text);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ChinaLogout(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		loginManager.ChinaLogout();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnInitSuccess(IntPtr L)
	{
		// The callbacks from here through SDKErr all share this shape: receiver in slot 1, one
		// string in slot 2, forwarded unchanged, with nothing returned to Lua.
		LuaScriptMgr.CheckArgsCount(L, 2);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		string text = LuaScriptMgr.GetLuaString(L, 2);
		loginManager.OnInitSuccess(text);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnInitFailed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		string text = LuaScriptMgr.GetLuaString(L, 2);
		loginManager.OnInitFailed(text);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnSubmitInfo(IntPtr L)
	{
		// Takes only the receiver, like ChinaLogout, OnLogoutSuccess and SignOut.
		LuaScriptMgr.CheckArgsCount(L, 1);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		loginManager.OnSubmitInfo();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnLoginSuccess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		string text = LuaScriptMgr.GetLuaString(L, 2);
		loginManager.OnLoginSuccess(text);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnLogoutSuccess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		loginManager.OnLogoutSuccess();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnOrderSuccess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		string text = LuaScriptMgr.GetLuaString(L, 2);
		loginManager.OnOrderSuccess(text);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int onPaySuccess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		string text = LuaScriptMgr.GetLuaString(L, 2);
		loginManager.onPaySuccess(text);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int onPayFailure(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		string text = LuaScriptMgr.GetLuaString(L, 2);
		loginManager.onPayFailure(text);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SDKErr(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		string text = LuaScriptMgr.GetLuaString(L, 2);
		loginManager.SDKErr(text);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SignOut(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LoginManager loginManager = (LoginManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LoginManager");
		loginManager.SignOut();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts give null for values that are not Unity objects. Comparing two such values
		// therefore yields true, and Unity's overloaded == also treats a destroyed object as equal
		// to null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		// The comparison result is the single value handed back to Lua's == operator.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
