/*
 * Registers a Lua library for UnityEngine.Object with one method, Instantiate, and a name field.
 * The getter and setter take the object from Lua stack slot 1. Each function returns the number of
 * values it pushed back.
 */
using System;
using LuaInterface;

/// <summary>
/// Lua binding of the UnityEngine.Object members Lua uses to place a UI root: Instantiate and name.
/// </summary>
public class UnityEngine_ObjectWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Instantiate", Instantiate),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("name", get_name, set_name),
		};

		LuaScriptMgr.RegisterLib(L, "UnityEngine.Object", typeof(UnityEngine.Object), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Instantiate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Object arg0 = LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Object));
		LuaScriptMgr.Push(L, UnityEngine.Object.Instantiate(arg0));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_name(IntPtr L)
	{
		UnityEngine.Object obj = (UnityEngine.Object)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnityEngine.Object");
		LuaScriptMgr.Push(L, obj.name);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_name(IntPtr L)
	{
		UnityEngine.Object obj = (UnityEngine.Object)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnityEngine.Object");
		// The new value comes from stack slot 3, while the object is in slot 1.
		obj.name = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
}
