/*
 * Exposes the static logging calls and the isEnable switch of Dabuger.Dabug to Lua scripts through
 * LuaInterface. Register builds a table of method callbacks and one field accessor and hands them
 * to LuaScriptMgr.RegisterLib under the name "Dabuger.Dabug". Each callback reads its arguments
 * from the Lua stack, calls the matching static member, and returns how many values it pushed
 * back.
 */
using System;
using LuaInterface;

public class Dabuger_DabugWrap
{
	public Dabuger_DabugWrap()
	{
	}

	/// <summary>
	/// Pushed to Lua by GetClassType so scripts can obtain the runtime Type.
	/// </summary>
	static Type classType = typeof(Dabuger.Dabug);

	public static void Register(IntPtr L)
	{
		LuaMethod[] funcs = 
		{
			new LuaMethod("Log", Log),
			new LuaMethod("LogError", LogError),
			new LuaMethod("LogWarning", LogWarning),
			new LuaMethod("New", _CreateDabuger_Dabug),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = 
		{
			new LuaField("isEnable", get_isEnable, set_isEnable),
		};

		// Registers MonoBehaviour as the base type.
		LuaScriptMgr.RegisterLib(L, "Dabuger.Dabug", typeof(Dabuger.Dabug), funcs,fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDabuger_Dabug(IntPtr L)
	{
		// Calling New from Lua always raises a Lua error, since the type cannot be built from
		// script.
		LuaDLL.luaL_error(L, "Dabuger.Dabug class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isEnable(IntPtr L)
	{
		LuaScriptMgr.Push(L, Dabuger.Dabug.isEnable);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isEnable(IntPtr L)
	{
		// The new value is read from stack slot 3, and nothing is read from slots 1 or 2.
		Dabuger.Dabug.isEnable = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Log(IntPtr L)
	{
		// The stack size picks the overload: one argument logs a message, two add a
		// UnityEngine.Object context, and any other count raises a Lua error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.Object arg0 = LuaScriptMgr.GetVarObject(L, 1);
			Dabuger.Dabug.Log(arg0);
			return 0;
		}
		else if (count == 2)
		{
			System.Object arg0 = LuaScriptMgr.GetVarObject(L, 1);
			// Casts the second argument to UnityEngine.Object before passing it as the context.
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Object));
			Dabuger.Dabug.Log(arg0, arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Dabuger.Dabug.Log");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogError(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.Object arg0 = LuaScriptMgr.GetVarObject(L, 1);
			Dabuger.Dabug.LogError(arg0);
			return 0;
		}
		else if (count == 2)
		{
			System.Object arg0 = LuaScriptMgr.GetVarObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Object));
			Dabuger.Dabug.LogError(arg0, arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Dabuger.Dabug.LogError");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogWarning(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.Object arg0 = LuaScriptMgr.GetVarObject(L, 1);
			Dabuger.Dabug.LogWarning(arg0);
			return 0;
		}
		else if (count == 2)
		{
			System.Object arg0 = LuaScriptMgr.GetVarObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Object));
			Dabuger.Dabug.LogWarning(arg0, arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Dabuger.Dabug.LogWarning");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Values that are not UnityEngine.Object become null through the as cast, so two such
		// values compare equal.
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
