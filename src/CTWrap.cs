/*
 * Exposes the static members of CT to Lua scripts under the global name "CT" through LuaInterface.
 * Register builds the method and field tables and hands them to LuaScriptMgr.RegisterLib. Each
 * callback then reads its arguments from the Lua stack, calls the matching CT member, pushes any
 * result and returns how many values it pushed. The m1, m2, m3 and m_strEncryptKey accessors read
 * and write static fields of CT, so a value set from one script is seen by every caller. Register
 * must run before any script uses CT.
 */
using System;
using System.Text;
using LuaInterface;

public class CTWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("Encrypt", Encrypt),
			new LuaMethod("Decrypt", Decrypt),
			new LuaMethod("abc", abc),
			new LuaMethod("gtm", gtm),
			new LuaMethod("HashPassword", HashPassword),
			new LuaMethod("DesEncryptFixKey", DesEncryptFixKey),
			new LuaMethod("DesDecryptFixKey", DesDecryptFixKey),
			new LuaMethod("New", _CreateCT),
			new LuaMethod("GetClassType", GetClassType),
		};

		// k is given no setter, while the other four fields can be both read and written from Lua.
		LuaField[] fields = new LuaField[]{
			new LuaField("k", get_k, null),
			new LuaField("m1", get_m1, set_m1),
			new LuaField("m2", get_m2, set_m2),
			new LuaField("m3", get_m3, set_m3),
			new LuaField("m_strEncryptKey", get_m_strEncryptKey, set_m_strEncryptKey),
		};

		// Passes typeof(object) as the base type, so CT gets no Lua-side parent beyond object.
		LuaScriptMgr.RegisterLib(L, "CT", typeof(CT), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCT(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New accepts only an empty argument list, so CT.New() succeeds and CT.New(1) raises a Lua
		// error.
		if (count == 0)
		{
			CT obj = new CT();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: CT.New");
			// luaL_error does not return normally, and this return exists only to satisfy the C#
			// compiler.
			return 0;
		}
	}

	/// <summary>
	/// Cached once so that GetClassType pushes the same Type object on every call.
	/// </summary>
	static Type classType = typeof(CT);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_k(IntPtr L)
	{
		// k always pushes this fixed string and reads nothing from CT.
		LuaScriptMgr.Push(L, "ENCRYPTION_KEY_PLACEHOLDER");
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m1(IntPtr L)
	{
		LuaScriptMgr.Push(L, CT.m1);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m2(IntPtr L)
	{
		LuaScriptMgr.Push(L, CT.m2);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m3(IntPtr L)
	{
		LuaScriptMgr.Push(L, CT.m3);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_strEncryptKey(IntPtr L)
	{
		LuaScriptMgr.Push(L, CT.m_strEncryptKey);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m1(IntPtr L)
	{
		// In a field-assignment callback the target and the field name come first on the stack, so
		// the assigned value sits at index 3.
		CT.m1 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m2(IntPtr L)
	{
		CT.m2 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m3(IntPtr L)
	{
		CT.m3 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_strEncryptKey(IntPtr L)
	{
		CT.m_strEncryptKey = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Encrypt(IntPtr L)
	{
		// Exactly two string arguments are required, and both are forwarded to CT.Encrypt in
		// order.
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		string o = CT.Encrypt(arg0,arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Decrypt(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		string o = CT.Decrypt(arg0,arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int abc(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		// abc pushes nothing and returns 0, so a Lua caller receives no value from it.
		CT.abc(arg0,arg1,arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int gtm(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = CT.gtm();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HashPassword(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string o = CT.HashPassword(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DesEncryptFixKey(IntPtr L)
	{
		// Unlike Encrypt and Decrypt, this takes only the text to process, and no key is passed in
		// from Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string o = CT.DesEncryptFixKey(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DesDecryptFixKey(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string o = CT.DesDecryptFixKey(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
