/*
 * Exposes the NetHttp component to Lua through the LuaInterface binding layer. Register builds one
 * table of method callbacks and one of static field accessors, then hands both to
 * LuaScriptMgr.RegisterLib under the Lua name "NetHttp". Each callback reads its arguments from
 * the Lua stack, calls the matching NetHttp member, pushes any result and returns how many values
 * it pushed. Instance methods expect the NetHttp object at stack slot 1, while static ones read
 * their arguments from slot 1 onward.
 */
using System;
using LuaInterface;

public class NetHttpWrap
{
	public NetHttpWrap()
	{
	}

	/// <summary>
	/// Cached once and pushed back to Lua by GetClassType.
	/// </summary>
	private static Type classType = typeof (NetHttp);

	public static void Register(IntPtr L)
	{
		// The string in each entry is the name Lua scripts call. "New" maps to a callback that
		// only raises an error, and "__eq" is installed as the equality metamethod.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("isHttpError", isHttpError),
			new LuaMethod("setHTTP_URL", setHTTP_URL),
			new LuaMethod("setURLS", setURLS),
			new LuaMethod("doHttpConn", doHttpConn),
			new LuaMethod("doDoorHttpConn", doDoorHttpConn),
			new LuaMethod("setLuaCallBackFunc", setLuaCallBackFunc),
			new LuaMethod("luaSend", luaSend),
			new LuaMethod("SetKongLog", SetKongLog),
			new LuaMethod("New", _CreateNetHttp),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Every field here is a static member of NetHttp, so reads and writes from Lua go straight
		// to shared class state rather than to one object.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", get_Instance, set_Instance),
			new LuaField("HTTP_DOOR_URL", get_HTTP_DOOR_URL, set_HTTP_DOOR_URL),
			new LuaField("HTTP_URL", get_HTTP_URL, set_HTTP_URL),
			new LuaField("HTTP_UPDATE_URL", get_HTTP_UPDATE_URL, set_HTTP_UPDATE_URL),
			new LuaField("SID", get_SID, set_SID),
			new LuaField("TOKEN", get_TOKEN, set_TOKEN),
			new LuaField("responseHeaders", get_responseHeaders, set_responseHeaders),
		};

		// MonoBehaviour is passed as the base type for the registered library.
		LuaScriptMgr.RegisterLib(L, "NetHttp", typeof(NetHttp), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateNetHttp(IntPtr L)
	{
		// luaL_error raises a Lua error, so calling NetHttp.New from Lua never yields an object.
		// The Instance field is the exposed way to reach one.
		LuaDLL.luaL_error(L, "NetHttp class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.Push(L, NetHttp.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HTTP_DOOR_URL(IntPtr L)
	{
		LuaScriptMgr.Push(L, NetHttp.HTTP_DOOR_URL);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HTTP_URL(IntPtr L)
	{
		LuaScriptMgr.Push(L, NetHttp.HTTP_URL);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HTTP_UPDATE_URL(IntPtr L)
	{
		LuaScriptMgr.Push(L, NetHttp.HTTP_UPDATE_URL);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SID(IntPtr L)
	{
		LuaScriptMgr.Push(L, NetHttp.SID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TOKEN(IntPtr L)
	{
		LuaScriptMgr.Push(L, NetHttp.TOKEN);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_responseHeaders(IntPtr L)
	{
		// The dictionary is pushed with PushObject rather than the typed Push overloads used by
		// the other getters.
		LuaScriptMgr.PushObject(L, NetHttp.responseHeaders);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Instance(IntPtr L)
	{
		// The setters read the assigned value from slot 3, after the table and key of the Lua
		// assignment.
		NetHttp.Instance = (NetHttp)LuaScriptMgr.GetUnityObject(L, 3, typeof(NetHttp));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_HTTP_DOOR_URL(IntPtr L)
	{
		NetHttp.HTTP_DOOR_URL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_HTTP_URL(IntPtr L)
	{
		NetHttp.HTTP_URL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_HTTP_UPDATE_URL(IntPtr L)
	{
		NetHttp.HTTP_UPDATE_URL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_SID(IntPtr L)
	{
		// Lua numbers arrive as double, and the cast to long drops any fraction, so 12.9 becomes
		// 12. Integers beyond 2^53 cannot be represented exactly as a double.
		NetHttp.SID = (long)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TOKEN(IntPtr L)
	{
		NetHttp.TOKEN = (long)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_responseHeaders(IntPtr L)
	{
		NetHttp.responseHeaders = (System.Collections.Generic.Dictionary<System.String,System.String>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<System.String,System.String>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int isHttpError(IntPtr L)
	{
		// The two expected arguments are the NetHttp object itself plus one string.
		LuaScriptMgr.CheckArgsCount(L, 2);
		NetHttp obj = (NetHttp)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NetHttp");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = obj.isHttpError(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setHTTP_URL(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		NetHttp.setHTTP_URL(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setURLS(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NetHttp obj = (NetHttp)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NetHttp");
		Configs.GameConfig arg0 = (Configs.GameConfig)LuaScriptMgr.GetNetObject(L, 2, typeof(Configs.GameConfig));
		obj.setURLS(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int doHttpConn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 5);
		NetHttp obj = (NetHttp)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NetHttp");
		// Casting the Lua number to int truncates toward zero, so 3.7 becomes 3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		UnityEngine.Object arg2 = LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.Object));
		NetHttp.defineDeleMethod arg3 = null;
		LuaTypes funcType4 = LuaDLL.lua_type(L, 5);

		// Argument 5 may be either a plain Lua function or an already-wrapped .NET delegate.
		// Anything that is not a function goes through GetNetObject as a defineDeleMethod.
		if (funcType4 != LuaTypes.LUA_TFUNCTION)
		{
			 arg3 = (NetHttp.defineDeleMethod)LuaScriptMgr.GetNetObject(L, 5, typeof(NetHttp.defineDeleMethod));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 5);
			// Wraps the Lua function as a delegate. BeginPCall records the stack top, the two
			// parameters are pushed, PCall runs the function with 2 arguments, and EndPCall
			// restores the stack to the recorded top. The lambda captures this call's state
			// pointer L and uses it whenever NetHttp invokes the delegate later.
			arg3 = (param0, param1) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				LuaScriptMgr.Push(L, param1);
				func.PCall(top, 2);
				func.EndPCall(top);
			};
		}

		// Nothing is returned to Lua; results arrive only through the callback.
		obj.doHttpConn(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int doDoorHttpConn(IntPtr L)
	{
		// Same argument handling as doHttpConn, but the call goes to doDoorHttpConn.
		LuaScriptMgr.CheckArgsCount(L, 5);
		NetHttp obj = (NetHttp)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NetHttp");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		UnityEngine.Object arg2 = LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.Object));
		NetHttp.defineDeleMethod arg3 = null;
		LuaTypes funcType4 = LuaDLL.lua_type(L, 5);

		if (funcType4 != LuaTypes.LUA_TFUNCTION)
		{
			 arg3 = (NetHttp.defineDeleMethod)LuaScriptMgr.GetNetObject(L, 5, typeof(NetHttp.defineDeleMethod));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 5);
			arg3 = (param0, param1) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				LuaScriptMgr.Push(L, param1);
				func.PCall(top, 2);
				func.EndPCall(top);
			};
		}

		obj.doDoorHttpConn(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setLuaCallBackFunc(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both arguments are read as Lua functions. This is a static call, so no NetHttp object is
		// taken from the stack.
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		NetHttp.setLuaCallBackFunc(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int luaSend(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		// Static call whose four arguments start at slot 1: a number truncated to int, a string, a
		// table and a boolean.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaTable arg2 = LuaScriptMgr.GetLuaTable(L, 3);
		bool arg3 = LuaScriptMgr.GetBoolean(L, 4);
		NetHttp.luaSend(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetKongLog(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Takes the NetHttp object plus one string.
		NetHttp obj = (NetHttp)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NetHttp");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetKongLog(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-casts turn any value that is not a UnityEngine.Object into null, so two such
		// values compare equal. Unity's overloaded == also treats a destroyed object as equal to
		// null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
