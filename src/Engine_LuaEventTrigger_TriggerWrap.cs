/*
 * Publishes the LuaEventTrigger.Trigger enum to Lua as a table of named members plus an IntToEnum
 * converter. The enums array is built once in a static initializer and handed to RegisterLib. Each
 * entry maps a member name to a callback that pushes that constant onto the Lua stack. No
 * constructor, field accessors or equality metamethod are registered for this type.
 */
using System;
using UnityEngine;
using LuaInterface;
using Engine;


public class Engine_LuaEventTrigger_TriggerWrap
{
	public Engine_LuaEventTrigger_TriggerWrap()
	{
	}

	/// <summary>
	/// The string is the name Lua sees, while the callback decides which constant is pushed, so the
	/// two have to be kept in step by hand. A new Trigger member needs both a getter and an entry
	/// here before Lua can reach it.
	/// </summary>
	private static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("OnHover", GetOnHover),
		new LuaMethod("OnPress", GetOnPress),
		new LuaMethod("OnSelect", GetOnSelect),
		new LuaMethod("OnClick", GetOnClick),
		new LuaMethod("OnDoubleClick", GetOnDoubleClick),
		new LuaMethod("OnDragStart", GetOnDragStart),
		new LuaMethod("OnDrag", GetOnDrag),
		new LuaMethod("OnDragOver", GetOnDragOver),
		new LuaMethod("OnDragOut", GetOnDragOut),
		new LuaMethod("OnDragEnd", GetOnDragEnd),
		new LuaMethod("OnDrop", GetOnDrop),
		new LuaMethod("OnSubmit", GetOnSubmit),
		new LuaMethod("OnTooltip", GetOnTooltip),
		new LuaMethod("OnKey", GetOnKey),
		new LuaMethod("OnScroll", GetOnScroll),
		new LuaMethod("IntToEnum", IntToEnum),
	};

	public static void Register(IntPtr L)
	{
		// Uses the RegisterLib overload that takes only the method array, with no field list and
		// no base type.
		LuaScriptMgr.RegisterLib(L, "Engine.LuaEventTrigger.Trigger", typeof(Engine.LuaEventTrigger.Trigger), enums);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnHover(IntPtr L)
	{
		// Each getter reads no arguments and pushes exactly one value, hence the return of 1.
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnHover);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnPress(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnPress);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnSelect(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnSelect);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnClick(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnClick);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnDoubleClick(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnDoubleClick);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnDragStart(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnDragStart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnDrag(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnDrag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnDragOver(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnDragOver);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnDragOut(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnDragOut);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnDragEnd(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnDragEnd);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnDrop(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnDrop);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnSubmit(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnSubmit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnTooltip(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnTooltip);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnKey(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnKey);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOnScroll(IntPtr L)
	{
		LuaScriptMgr.Push(L, Engine.LuaEventTrigger.Trigger.OnScroll);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// lua_tonumber yields 0 for a value that cannot be read as a number, and the int cast
		// truncates. So 3.7 becomes 3 and nil becomes 0.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The enum cast does no range check, so a number with no matching Trigger member still
		// yields a Trigger carrying that number.
		Engine.LuaEventTrigger.Trigger o = (Engine.LuaEventTrigger.Trigger)arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
