/*
 * Exposes the AnalyticsManager component to Lua scripts through LuaInterface. Register builds a
 * table of callbacks and a read-only Instance field, then registers them under the global name
 * AnalyticsManager with MonoBehaviour as the base type. Each callback reads its arguments from the
 * Lua stack, with the instance as argument 1, and forwards them to the matching C# method. It
 * returns the number of values it pushed back. Lua cannot construct the component, so scripts
 * reach it through Instance.
 */
using System;
using LuaInterface;

public class AnalyticsManagerWrap
{
	public AnalyticsManagerWrap()
	{
	}
	/// <summary>
	/// Cached once so GetClassType can push the same Type object on every call.
	/// </summary>
	static Type classType = typeof(AnalyticsManager);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
		new LuaMethod("SendFirebaseLogEvent", SendFirebaseLogEvent),
		new LuaMethod("SendFacebookLogEvent", SendFacebookLogEvent),
		new LuaMethod("SendKochavaLogEvent", SendKochavaLogEvent),
		new LuaMethod("New", _CreateAnalyticsManager),
		new LuaMethod("GetClassType", GetClassType),
		new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
		new LuaField("Instance", get_Instance, null),
		};

		// Passing MonoBehaviour as the parent lets Lua see inherited members through the base
		// type's registration.
		LuaScriptMgr.RegisterLib(L, "AnalyticsManager", typeof(AnalyticsManager), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAnalyticsManager(IntPtr L)
	{
		// Raises a Lua error, because a component cannot be created with a constructor from
		// script.
		LuaDLL.luaL_error(L, "AnalyticsManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		// One value is pushed, so Lua receives exactly one result.
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.Push(L, AnalyticsManager.Instance);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SendFirebaseLogEvent(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Overloads are chosen by stack size: 2 means self plus an event name, 4 means self plus
		// three values.
		if (count == 2)
		{
			AnalyticsManager obj = (AnalyticsManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "AnalyticsManager");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			obj.SendFirebaseLogEvent(arg0);
			return 0;
		}
		else if (count == 4 && LuaScriptMgr.CheckTypes(L, 1, typeof(AnalyticsManager), typeof(string), typeof(string), typeof(System.Int32)))
		{
			AnalyticsManager obj = (AnalyticsManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "AnalyticsManager");
			string arg0 = LuaScriptMgr.GetString(L, 2);
			string arg1 = LuaScriptMgr.GetString(L, 3);
			// lua_tonumber yields a double, and the cast truncates it, so 3.7 becomes 3.
			int arg2 = (int)LuaDLL.lua_tonumber(L, 4);
			obj.SendFirebaseLogEvent(arg0, arg1, arg2);
			return 0;
		}
		else if (count == 4 && LuaScriptMgr.CheckTypes(L, 1, typeof(AnalyticsManager), typeof(string), typeof(string), typeof(string)))
		{
			AnalyticsManager obj = (AnalyticsManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "AnalyticsManager");
			string arg0 = LuaScriptMgr.GetString(L, 2);
			string arg1 = LuaScriptMgr.GetString(L, 3);
			string arg2 = LuaScriptMgr.GetString(L, 4);
			obj.SendFirebaseLogEvent(arg0, arg1, arg2);
			return 0;
		}

		// Reached for any other argument count, or when four arguments match neither type pattern.
		LuaDLL.luaL_error(L, "invalid arguments to method: AnalyticsManager.SendFirebaseLogEvent");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SendFacebookLogEvent(IntPtr L)
	{
		// Requires exactly two values: self and the event name.
		LuaScriptMgr.CheckArgsCount(L, 2);
		AnalyticsManager obj = (AnalyticsManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "AnalyticsManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SendFacebookLogEvent(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SendKochavaLogEvent(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			AnalyticsManager obj = (AnalyticsManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "AnalyticsManager");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			obj.SendKochavaLogEvent(arg0);
			return 0;
		}
		else if (count == 3)
		{
			AnalyticsManager obj = (AnalyticsManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "AnalyticsManager");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			obj.SendKochavaLogEvent(arg0, arg1);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: AnalyticsManager.SendKochavaLogEvent");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This uses Unity's equality operator, which treats a destroyed object as null. A
		// non-Unity argument becomes null through the cast, so two such values compare equal.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
