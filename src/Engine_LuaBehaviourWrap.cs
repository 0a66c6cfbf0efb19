/*
 * Exposes Engine.LuaBehaviour to Lua scripts. Register installs a set of static callbacks and two
 * field accessor pairs under the name Engine.LuaBehaviour, with MonoBehaviour given as the base
 * type. Each callback reads its arguments from numbered Lua stack slots, converts them to C#
 * values, calls into LuaBehaviour, pushes any result and returns how many values it pushed.
 * Construction from Lua is refused, so scripts obtain instances through Add. The getters and
 * setters share one pattern: they resolve the instance from slot 1 and raise a Lua error when it
 * is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using Engine;


public class Engine_LuaBehaviourWrap
{
	public Engine_LuaBehaviourWrap()
	{
	}

	/// <summary>
	/// Cached type object that GetClassType hands back to Lua.
	/// </summary>
	private static Type classType = typeof(Engine.LuaBehaviour);

	public static void Register(IntPtr L)
	{
		// Maps each Lua-visible name to its callback. "New" is bound to a function that only
		// raises an error, and "__eq" supplies the equality metamethod.
		LuaMethod[] members = new LuaMethod[]
		{
			new LuaMethod("Add", Add),
			new LuaMethod("getEventModel", getEventModel),
			new LuaMethod("SetLuaObject", SetLuaObject),
			new LuaMethod("GetLuaBehaviourType", GetLuaBehaviourType),
			new LuaMethod("New", _CreateEngine_LuaBehaviour),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("luaFuncs", get_luaFuncs, set_luaFuncs),
			new LuaField("ComponentName", get_ComponentName, set_ComponentName),
		};

		LuaScriptMgr.RegisterLib(L, "Engine.LuaBehaviour", typeof(Engine.LuaBehaviour), members, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateEngine_LuaBehaviour(IntPtr L)
	{
		// Raising a Lua error is the only behaviour here; the return value exists to satisfy the
		// delegate signature.
		LuaDLL.luaL_error(L, "Engine.LuaBehaviour class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaFuncs(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.LuaBehaviour obj = (Engine.LuaBehaviour)o;

		// A null here covers both a nil receiver and a receiver that is not a wrapped
		// LuaBehaviour. The Lua type of slot 1 then picks the message: a table means a member name
		// that could not be resolved.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaFuncs");
			else
				LuaDLL.luaL_error(L, "attempt to index luaFuncs on a nil value");
		}

		// Reached with a non-null obj only, because luaL_error does not return to its caller.
		LuaScriptMgr.PushObject(L, obj.luaFuncs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ComponentName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.LuaBehaviour obj = (Engine.LuaBehaviour)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ComponentName");
			else
				LuaDLL.luaL_error(L, "attempt to index ComponentName on a nil value");
		}

		LuaScriptMgr.Push(L, obj.ComponentName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaFuncs(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.LuaBehaviour obj = (Engine.LuaBehaviour)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaFuncs");
			else
				LuaDLL.luaL_error(L, "attempt to index luaFuncs on a nil value");
		}

		// The assigned value sits in slot 3 and slot 2 is skipped. It is converted to the
		// dictionary type keyed by LuaBehaviour.EventType, and the whole field is replaced.
		obj.luaFuncs = (System.Collections.Generic.Dictionary<Engine.LuaBehaviour.EventType,LuaInterface.LuaFunction>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<Engine.LuaBehaviour.EventType,LuaInterface.LuaFunction>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ComponentName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.LuaBehaviour obj = (Engine.LuaBehaviour)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ComponentName");
			else
				LuaDLL.luaL_error(L, "attempt to index ComponentName on a nil value");
		}

		// Reads the new name as a string from slot 3, the same slot the other setter uses.
		obj.ComponentName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Add(IntPtr L)
	{
		// Exactly three arguments are required: a GameObject, a number truncated toward zero (4.9
		// becomes 4) and a string. The component returned by LuaBehaviour.Add is pushed back.
		LuaScriptMgr.CheckArgsCount(L, 3);
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		Engine.LuaBehaviour o = Engine.LuaBehaviour.Add(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getEventModel(IntPtr L)
	{
		// Both numeric arguments are truncated to int before the call, so 2.5 and 3.9 arrive as 2
		// and 3.
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = Engine.LuaBehaviour.getEventModel(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLuaObject(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// SetLuaObject is an instance method, so slot 1 holds the LuaBehaviour itself and the real
		// arguments start at slot 2. That is why the count of 3 includes the receiver.
		Engine.LuaBehaviour obj = (Engine.LuaBehaviour)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.LuaBehaviour");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.SetLuaObject(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLuaBehaviourType(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		Type o = Engine.LuaBehaviour.GetLuaBehaviourType(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Both operands go through as-casts, so anything that is not a UnityEngine.Object becomes
		// null. Unity's overloaded == then decides, which means two non-Unity values compare
		// equal.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
