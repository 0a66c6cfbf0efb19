/*
 * Exposes the static ChinaSDK methods to Lua as a library table named "ChinaSDK". Register builds
 * a table of name-to-callback entries and hands it to LuaScriptMgr, declaring MonoBehaviour as the
 * base type. Each callback follows the Lua C-function convention: it checks the exact argument
 * count, reads positional arguments from the Lua stack, calls the matching ChinaSDK method and
 * returns how many values it pushed back. Only GetClassType and __eq push results; the SDK calls
 * push nothing.
 */
using System;
using System.Runtime.CompilerServices;
using LuaInterface;
using UnityEngine;

public class ChinaSDKWrap
{

    public ChinaSDKWrap()
    {
    }

    /// <summary>
    /// Cached once so GetClassType can push the same Type object on every call.
    /// </summary>
    private static System.Type classType = typeof(ChinaSDK);
	
	public static void Register(IntPtr L)
	{
		// Lua-visible names need not match C# names: "New" maps to _CreateChinaSDK, and "__eq"
		// makes Lua's == operator on these objects call Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Init", new LuaCSFunction(ChinaSDKWrap.Init)),
			new LuaMethod("Login", new LuaCSFunction(ChinaSDKWrap.Login)),
			new LuaMethod("SubmitInfo", new LuaCSFunction(ChinaSDKWrap.SubmitInfo)),
			new LuaMethod("Logout", new LuaCSFunction(ChinaSDKWrap.Logout)),
			new LuaMethod("ExitGame", new LuaCSFunction(ChinaSDKWrap.ExitGame)),
			new LuaMethod("Pay", new LuaCSFunction(ChinaSDKWrap.Pay)),
			new LuaMethod("Order", new LuaCSFunction(ChinaSDKWrap.Order)),
			new LuaMethod("PrintInJava", new LuaCSFunction(ChinaSDKWrap.PrintInJava)),
			new LuaMethod("New", new LuaCSFunction(ChinaSDKWrap._CreateChinaSDK)),
			new LuaMethod("GetClassType", new LuaCSFunction(ChinaSDKWrap.GetClassType)),
			new LuaMethod("__eq", new LuaCSFunction(ChinaSDKWrap.Lua_Eq))
		};
		// No fields or properties are exposed, so the field array is empty.
		LuaField[] fields = new LuaField[0];
		LuaScriptMgr.RegisterLib(L, "ChinaSDK", typeof(ChinaSDK), regs, fields, typeof(MonoBehaviour));
	}

	/// <summary>
	/// MonoPInvokeCallback lets a static method be passed to native Lua as a function pointer under
	/// ahead-of-time compilation.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateChinaSDK(IntPtr L)
	{
		// Calling ChinaSDK.New() from Lua raises a Lua error instead of creating an instance.
		LuaDLL.luaL_error(L, "ChinaSDK class does not have a constructor function");
		return 0;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetClassType(IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		// CheckArgsCount requires an exact count, so a call with extra or missing arguments is
		// rejected before the SDK is reached.
		LuaScriptMgr.CheckArgsCount(L, 0);
		ChinaSDK.Init();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Login(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string luaString = LuaScriptMgr.GetLuaString(L, 1);
		ChinaSDK.Login(luaString);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SubmitInfo(IntPtr L)
	{
		// Eleven positional arguments; the order of the reads below must match the
		// ChinaSDK.SubmitInfo parameter order.
		LuaScriptMgr.CheckArgsCount(L, 11);
		// Lua numbers arrive as double, and the casts truncate toward zero, so 3.9 becomes 3.
		int userExtraDataType = (int)LuaScriptMgr.GetNumber(L, 1);
		string userId = LuaScriptMgr.GetLuaString(L, 2);
		string roleId = LuaScriptMgr.GetLuaString(L, 3);
		string roleName = LuaScriptMgr.GetLuaString(L, 4);
		string roleLevel = LuaScriptMgr.GetLuaString(L, 5);
		long roleCTime = (long)LuaScriptMgr.GetNumber(L, 6);
		string payLevel = LuaScriptMgr.GetLuaString(L, 7);
		int serverId = (int)LuaScriptMgr.GetNumber(L, 8);
		string serverName = LuaScriptMgr.GetLuaString(L, 9);
		string userName = LuaScriptMgr.GetLuaString(L, 10);
		string extension = LuaScriptMgr.GetLuaString(L, 11);
		ChinaSDK.SubmitInfo(userExtraDataType, userId, roleId, roleName, roleLevel, roleCTime, payLevel, serverId, serverName, userName, extension);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Logout(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ChinaSDK.Logout();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ExitGame(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ChinaSDK.ExitGame();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Pay(IntPtr L)
	{
		// Sixteen arguments: numbers at positions 1, 2, 7 and 10 become int, position 6 becomes
		// float, and all the rest are read as strings.
		LuaScriptMgr.CheckArgsCount(L, 16);
		int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
		int luaInt2 = (int)LuaScriptMgr.GetNumber(L, 2);
		string luaString = LuaScriptMgr.GetLuaString(L, 3);
		string luaString2 = LuaScriptMgr.GetLuaString(L, 4);
		string luaString3 = LuaScriptMgr.GetLuaString(L, 5);
		// Casting the double to float keeps only about seven significant digits.
		float luaFloat = (float)LuaScriptMgr.GetNumber(L, 6);
		int luaInt3 = (int)LuaScriptMgr.GetNumber(L, 7);
		string luaString4 = LuaScriptMgr.GetLuaString(L, 8);
		string luaString5 = LuaScriptMgr.GetLuaString(L, 9);
		int luaInt4 = (int)LuaScriptMgr.GetNumber(L, 10);
		string luaString6 = LuaScriptMgr.GetLuaString(L, 11);
		string luaString7 = LuaScriptMgr.GetLuaString(L, 12);
		string luaString8 = LuaScriptMgr.GetLuaString(L, 13);
		string luaString9 = LuaScriptMgr.GetLuaString(L, 14);
		string luaString10 = LuaScriptMgr.GetLuaString(L, 15);
		string luaString11 = LuaScriptMgr.GetLuaString(L, 16);
		ChinaSDK.Pay(luaInt, luaInt2, luaString, luaString2, luaString3, luaFloat, luaInt3, luaString4, luaString5, luaInt4, luaString6, luaString7, luaString8, luaString9, luaString10, luaString11);
		return 0;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Order(IntPtr L)
    {
        // Eleven arguments: position 1 and position 6 become int, position 5 becomes float, and
        // the rest are strings.
        LuaScriptMgr.CheckArgsCount(L, 11);
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        string luaString = LuaScriptMgr.GetLuaString(L, 2);
        string luaString2 = LuaScriptMgr.GetLuaString(L, 3);
        string luaString3 = LuaScriptMgr.GetLuaString(L, 4);
        float luaFloat = (float)LuaScriptMgr.GetNumber(L, 5);
        int luaInt2 = (int)LuaScriptMgr.GetNumber(L, 6);
        string luaString4 = LuaScriptMgr.GetLuaString(L, 7);
        string luaString5 = LuaScriptMgr.GetLuaString(L, 8);
        string luaString6 = LuaScriptMgr.GetLuaString(L, 9);
        string luaString7 = LuaScriptMgr.GetLuaString(L, 10);
        string luaString8 = LuaScriptMgr.GetLuaString(L, 11);
        ChinaSDK.Order(luaInt, luaString, luaString2, luaString3, luaFloat, luaInt2, luaString4, luaString5, luaString6, luaString7, luaString8);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int PrintInJava(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        string luaString = LuaScriptMgr.GetLuaString(L, 1);
        ChinaSDK.PrintInJava(luaString);
        return 0;
    }
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		// Both operands are cast to UnityEngine.Object, and the comparison then uses Unity's
		// overloaded == operator.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		// Pushes the boolean as the single result of the Lua == expression.
		LuaScriptMgr.Push(L, o);
		return 1;

	}

}
