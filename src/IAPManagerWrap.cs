/*
 * Exposes IAPManager to Lua as the library IAPManager, with MonoBehaviour as its base. Register
 * lists the callable methods and the Instance field. Each callback checks the argument count,
 * takes the IAPManager in stack slot 1 as self and reads the remaining arguments from slot 2 on.
 * It then calls the C# method and returns how many values it pushed.
 */
using System;
using LuaInterface;

public class IAPManagerWrap
{
	static Type classType = typeof(IAPManager);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
		new LuaMethod("InitPurchasing", InitPurchasing),
		new LuaMethod("BuyConsumable", BuyConsumable),
		new LuaMethod("ConfirmPendingPurchase", ConfirmPendingPurchase),
		new LuaMethod("GetProductsMetadata", GetProductsMetadata),
		new LuaMethod("New", _CreateIAPManager),
		new LuaMethod("GetClassType", GetClassType),
		new LuaMethod("__eq", Lua_Eq),
		};

		// Instance has a getter and a null setter, so Lua can read it but not assign it.
		LuaField[] fields = new LuaField[]
		{
		new LuaField("Instance", get_Instance, null),
		};

		LuaScriptMgr.RegisterLib(L, "IAPManager", typeof(IAPManager), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// Lua cannot create an IAPManager, and calling New raises a Lua error.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateIAPManager(IntPtr L)
	{
		LuaDLL.luaL_error(L, "IAPManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.Push(L, IAPManager.Instance);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int InitPurchasing(IntPtr L)
	{
		// The count of 2 is self plus the table.
		LuaScriptMgr.CheckArgsCount(L, 2);
		IAPManager obj = (IAPManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "IAPManager");
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 2);
		obj.InitPurchasing(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BuyConsumable(IntPtr L)
	{
		// Four slots hold self, a table, a function and a table, passed on in that order.
		LuaScriptMgr.CheckArgsCount(L, 4);
		IAPManager obj = (IAPManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "IAPManager");
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 2);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 3);
		LuaTable arg2 = LuaScriptMgr.GetLuaTable(L, 4);
		obj.BuyConsumable(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ConfirmPendingPurchase(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		IAPManager obj = (IAPManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "IAPManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.ConfirmPendingPurchase(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetProductsMetadata(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		IAPManager obj = (IAPManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "IAPManager");
		string o = obj.GetProductsMetadata();
		// The metadata goes back to Lua as one string, hence the return of 1.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both sides are compared as UnityEngine.Object, so a slot holding anything else becomes
		// null. The engine's == also treats a destroyed object as equal to null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
