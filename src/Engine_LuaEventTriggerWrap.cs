/*
 * Exposes Engine.LuaEventTrigger to Lua. Register binds a static Add, GetClassType, an equality
 * metamethod and a refusing New, plus accessor pairs for three dictionaries keyed by
 * LuaEventTrigger.Trigger. Scripts attach a trigger by calling Add with a GameObject, a Trigger
 * value, a Lua function and up to two tables, and Add picks the C# overload by argument count. The
 * funcs, luaObjs and luaSelfs accessors read or replace whole dictionaries on an existing
 * instance, taking the receiver from slot 1 and any new value from slot 3. Trigger values come
 * from the enum wrapper in Engine_LuaEventTrigger_TriggerWrap, which registers the names Lua uses
 * for that argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using Engine;


public class Engine_LuaEventTriggerWrap
{
	public Engine_LuaEventTriggerWrap()
	{
	}

	/// <summary>
	/// Cached type object that GetClassType returns to Lua.
	/// </summary>
	private static Type classType = typeof(Engine.LuaEventTrigger);

	public static void Register(IntPtr L)
	{
		// Add is the only way to obtain an instance from Lua, because New just raises an error.
		LuaMethod[] members = new LuaMethod[]
		{
			new LuaMethod("Add", Add),
			new LuaMethod("New", _CreateEngine_LuaEventTrigger),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each field pairs a getter that pushes the whole dictionary with a setter that replaces
		// it.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("funcs", get_funcs, set_funcs),
			new LuaField("luaObjs", get_luaObjs, set_luaObjs),
			new LuaField("luaSelfs", get_luaSelfs, set_luaSelfs),
		};

		LuaScriptMgr.RegisterLib(L, "Engine.LuaEventTrigger", typeof(Engine.LuaEventTrigger), members, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateEngine_LuaEventTrigger(IntPtr L)
	{
		LuaDLL.luaL_error(L, "Engine.LuaEventTrigger class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funcs(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.LuaEventTrigger obj = (Engine.LuaEventTrigger)o;

		// A null covers both a nil receiver and a value that is not a wrapped LuaEventTrigger. A
		// table in slot 1 gets the unknown-member message; anything else gets the nil-index
		// message.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name funcs");
			else
				LuaDLL.luaL_error(L, "attempt to index funcs on a nil value");
		}

		// Reached with a non-null obj only, because luaL_error does not return to its caller.
		LuaScriptMgr.PushObject(L, obj.funcs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaObjs(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.LuaEventTrigger obj = (Engine.LuaEventTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaObjs");
			else
				LuaDLL.luaL_error(L, "attempt to index luaObjs on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.luaObjs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaSelfs(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.LuaEventTrigger obj = (Engine.LuaEventTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaSelfs");
			else
				LuaDLL.luaL_error(L, "attempt to index luaSelfs on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.luaSelfs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_funcs(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.LuaEventTrigger obj = (Engine.LuaEventTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name funcs");
			else
				LuaDLL.luaL_error(L, "attempt to index funcs on a nil value");
		}

		// The value in slot 3 is converted to a Trigger-to-LuaFunction dictionary, and the whole
		// map is replaced rather than merged into.
		obj.funcs = (System.Collections.Generic.Dictionary<Engine.LuaEventTrigger.Trigger,LuaInterface.LuaFunction>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<Engine.LuaEventTrigger.Trigger,LuaInterface.LuaFunction>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaObjs(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.LuaEventTrigger obj = (Engine.LuaEventTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaObjs");
			else
				LuaDLL.luaL_error(L, "attempt to index luaObjs on a nil value");
		}

		// luaObjs and luaSelfs use the same Trigger-to-LuaTable dictionary type, so the two
		// setters differ only in which field they assign.
		obj.luaObjs = (System.Collections.Generic.Dictionary<Engine.LuaEventTrigger.Trigger,LuaInterface.LuaTable>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<Engine.LuaEventTrigger.Trigger,LuaInterface.LuaTable>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaSelfs(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.LuaEventTrigger obj = (Engine.LuaEventTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaSelfs");
			else
				LuaDLL.luaL_error(L, "attempt to index luaSelfs on a nil value");
		}

		obj.luaSelfs = (System.Collections.Generic.Dictionary<Engine.LuaEventTrigger.Trigger,LuaInterface.LuaTable>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<Engine.LuaEventTrigger.Trigger,LuaInterface.LuaTable>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Add(IntPtr L)
	{
		// Overloads are told apart purely by how many values are on the stack, not by their types.
		// Three values mean (GameObject, Trigger, function), four add one table and five add a
		// second. A four-argument call therefore always takes the four-argument branch, whatever
		// its fourth value is.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
			// The Trigger is read as a wrapped .NET value, such as one pushed by the Trigger
			// wrapper's getters or by IntToEnum.
			Engine.LuaEventTrigger.Trigger arg1 = (Engine.LuaEventTrigger.Trigger)LuaScriptMgr.GetNetObject(L, 2, typeof(Engine.LuaEventTrigger.Trigger));
			LuaFunction arg2 = LuaScriptMgr.GetLuaFunction(L, 3);
			Engine.LuaEventTrigger o = Engine.LuaEventTrigger.Add(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 4)
		{
			GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
			Engine.LuaEventTrigger.Trigger arg1 = (Engine.LuaEventTrigger.Trigger)LuaScriptMgr.GetNetObject(L, 2, typeof(Engine.LuaEventTrigger.Trigger));
			LuaFunction arg2 = LuaScriptMgr.GetLuaFunction(L, 3);
			// The extra table is passed straight to the four-argument Add overload.
			LuaTable arg3 = LuaScriptMgr.GetLuaTable(L, 4);
			Engine.LuaEventTrigger o = Engine.LuaEventTrigger.Add(arg0, arg1, arg2, arg3);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 5)
		{
			GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
			Engine.LuaEventTrigger.Trigger arg1 = (Engine.LuaEventTrigger.Trigger)LuaScriptMgr.GetNetObject(L, 2, typeof(Engine.LuaEventTrigger.Trigger));
			LuaFunction arg2 = LuaScriptMgr.GetLuaFunction(L, 3);
			LuaTable arg3 = LuaScriptMgr.GetLuaTable(L, 4);
			// With five arguments both tables are forwarded in stack order: slot 4 first, then
			// slot 5.
			LuaTable arg4 = LuaScriptMgr.GetLuaTable(L, 5);
			Engine.LuaEventTrigger o = Engine.LuaEventTrigger.Add(arg0, arg1, arg2, arg3, arg4);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			// Any count outside three to five, such as 2 or 6, ends here with a Lua error.
			LuaDLL.luaL_error(L, "invalid arguments to method: Engine.LuaEventTrigger.Add");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Values that are not UnityEngine.Object become null through the as-casts, so Unity's ==
		// treats two such values as equal.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
