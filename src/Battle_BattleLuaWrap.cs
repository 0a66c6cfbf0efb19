/// <summary>
/// Exposes the static members of Battle.BattleLua to Lua scripts, and it must be registered on a
/// Lua state before scripts can call them. Register builds a table that pairs each Lua-visible name
/// with a callback, adds one field accessor, and passes both to LuaScriptMgr.RegisterLib under the
/// name "Battle.BattleLua". Each callback receives the Lua state pointer, checks how many arguments
/// were passed, reads them from the stack by 1-based position, and calls the static member of the
/// same name. It then returns how many values it pushed back, either 0 or 1. The wrapper holds no
/// per-call state; the only shared values are the cached type and the static calLua table on
/// Battle.BattleLua.
/// </summary>
public class Battle_BattleLuaWrap
{
	/// <summary>
	/// Empty constructor: every member here is static, so an instance carries nothing.
	/// </summary>
	public Battle_BattleLuaWrap() {}
	
	/// <summary>
	/// Cached once and pushed back unchanged by GetClassType.
	/// </summary>
	private static System.Type classType = typeof(Battle.BattleLua);
	
	public static void Register(System.IntPtr L)
	{
		// Each entry binds a Lua name to a callback; "New" is routed to _CreateBattle_BattleLua,
		// and every other name matches the static member its callback calls.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("setBattleData", new LuaInterface.LuaCSFunction(setBattleData)),
			new LuaMethod("pauseBattle", new LuaInterface.LuaCSFunction(pauseBattle)),
			new LuaMethod("pauseBattleLogic", new LuaInterface.LuaCSFunction(pauseBattleLogic)),
			new LuaMethod("startBattle", new LuaInterface.LuaCSFunction(startBattle)),
			new LuaMethod("sendBattleResultsToLua", new LuaInterface.LuaCSFunction(sendBattleResultsToLua)),
			new LuaMethod("setAutoType", new LuaInterface.LuaCSFunction(setAutoType)),
			new LuaMethod("setTimeStart", new LuaInterface.LuaCSFunction(setTimeStart)),
			new LuaMethod("resetTime", new LuaInterface.LuaCSFunction(resetTime)),
			new LuaMethod("setBattleIndex", new LuaInterface.LuaCSFunction(setBattleIndex)),
			new LuaMethod("setSkillIcon", new LuaInterface.LuaCSFunction(setSkillIcon)),
			new LuaMethod("setSkillNeedNuqi", new LuaInterface.LuaCSFunction(setSkillNeedNuqi)),
			new LuaMethod("setCurNuqi", new LuaInterface.LuaCSFunction(setCurNuqi)),
			new LuaMethod("setHeroDead", new LuaInterface.LuaCSFunction(setHeroDead)),
			new LuaMethod("setSkillCanUse", new LuaInterface.LuaCSFunction(setSkillCanUse)),
			new LuaMethod("getItemValue", new LuaInterface.LuaCSFunction(getItemValue)),
			new LuaMethod("getItemSprite", new LuaInterface.LuaCSFunction(getItemSprite)),
			new LuaMethod("addMoneyNum", new LuaInterface.LuaCSFunction(addMoneyNum)),
			new LuaMethod("addItemNum", new LuaInterface.LuaCSFunction(addItemNum)),
			new LuaMethod("setItemPicByItemId", new LuaInterface.LuaCSFunction(setItemPicByItemId)),
			new LuaMethod("setItemUIPos", new LuaInterface.LuaCSFunction(setItemUIPos)),
			new LuaMethod("setBossHp", new LuaInterface.LuaCSFunction(setBossHp)),
			new LuaMethod("setAutoPlayer", new LuaInterface.LuaCSFunction(setAutoPlayer)),
			new LuaMethod("useHeroSkill", new LuaInterface.LuaCSFunction(useHeroSkill)),
			new LuaMethod("timeOut", new LuaInterface.LuaCSFunction(timeOut)),
			new LuaMethod("setSystemPrint", new LuaInterface.LuaCSFunction(setSystemPrint)),
			new LuaMethod("Destroy", new LuaInterface.LuaCSFunction(Destroy)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateBattle_BattleLua)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)),
		};
		
		// calLua is exposed as a field with a getter and setter callback pair, so Lua reads and
		// assigns it like a property instead of calling it.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("calLua", new LuaInterface.LuaCSFunction(get_calLua), new LuaInterface.LuaCSFunction(set_calLua)),
		};
		
		// Registers the methods and field together as one library, with object given as the base
		// type.
		LuaScriptMgr.RegisterLib(L, "Battle.BattleLua", typeof(Battle.BattleLua), regs, fields, typeof(object));
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateBattle_BattleLua(System.IntPtr L)
	{
		// lua_gettop gives the number of values on the stack, which here is the number of
		// arguments the Lua call passed.
		int count = LuaInterface.LuaDLL.lua_gettop(L);

		// Only a call with no arguments builds an object: BattleLua.New() pushes one new instance,
		// while BattleLua.New(1) takes the error branch.
		if (count == 0)
		{
			Battle.BattleLua obj = new Battle.BattleLua();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises the error to the Lua caller; the return after it only satisfies
			// the int return type.
			LuaInterface.LuaDLL.luaL_error(L, "invalid arguments to method: Battle.BattleLua.New");
			return 0;
		}
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		// Pushes the cached System.Type as a single return value.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_calLua(System.IntPtr L)
	{
		// Pushes the current static table without checking the argument count, so the getter works
		// whatever else is on the stack.
		LuaScriptMgr.Push(L, Battle.BattleLua.calLua);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_calLua(System.IntPtr L)
	{
		// Index 3 holds the new value because an assignment through __newindex puts the target,
		// the key, and then the value on the stack.
		Battle.BattleLua.calLua = LuaScriptMgr.GetLuaTable(L, 3);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setBattleData(System.IntPtr L)
	{
		// CheckArgsCount rejects the call unless exactly one argument was passed, before anything
		// is read from the stack.
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaInterface.LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		Battle.BattleLua.setBattleData(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int pauseBattle(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Reads position 1 as a bool; this read-one-bool-then-forward shape repeats in several
		// setters below.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		Battle.BattleLua.pauseBattle(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int pauseBattleLogic(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		Battle.BattleLua.pauseBattleLogic(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int startBattle(System.IntPtr L)
	{
		// Even methods without parameters check the count, so passing extra arguments from Lua is
		// an error rather than being ignored.
		LuaScriptMgr.CheckArgsCount(L, 0);
		Battle.BattleLua.startBattle();
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int sendBattleResultsToLua(System.IntPtr L)
	{
		// Positions matter: the string must come first and the table second, matching the static
		// method's parameter order.
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaInterface.LuaTable arg1 = LuaScriptMgr.GetLuaTable(L, 2);
		Battle.BattleLua.sendBattleResultsToLua(arg0, arg1);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setAutoType(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		Battle.BattleLua.setAutoType(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setTimeStart(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		Battle.BattleLua.setTimeStart(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int resetTime(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		Battle.BattleLua.resetTime();
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setBattleIndex(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The battle index is passed as a string, not a number.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		Battle.BattleLua.setBattleIndex(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setSkillIcon(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The Lua number is cast to int, which cuts toward zero: 2.9 becomes 2 and -1.5 becomes
		// -1.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		Battle.BattleLua.setSkillIcon(arg0, arg1);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setSkillNeedNuqi(System.IntPtr L)
	{
		// Exactly four arguments are required, in the order int, string, int, int; each number is
		// truncated by the int cast.
		LuaScriptMgr.CheckArgsCount(L, 4);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		Battle.BattleLua.setSkillNeedNuqi(arg0, arg1, arg2, arg3);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setCurNuqi(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		// Both positions are read as numbers and truncated, so setCurNuqi(1, 50.7) forwards 1 and
		// 50.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		Battle.BattleLua.setCurNuqi(arg0, arg1);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setHeroDead(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		Battle.BattleLua.setHeroDead(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setSkillCanUse(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		// Mixed types: position 1 is a number truncated to int, position 2 a bool.
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		Battle.BattleLua.setSkillCanUse(arg0, arg1);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int getItemValue(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The int result is pushed onto the stack, and returning 1 tells Lua that one value came
		// back.
		int o = Battle.BattleLua.getItemValue(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int getItemSprite(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The string result is pushed the same way, so Lua gets one return value.
		string o = Battle.BattleLua.getItemSprite(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int addMoneyNum(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Amounts are truncated to int before being forwarded, so fractional amounts lose their
		// fraction.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		Battle.BattleLua.addMoneyNum(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int addItemNum(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		Battle.BattleLua.addItemNum(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setItemPicByItemId(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// GetUnityObject reads position 1 as a GameObject, and the explicit cast types it for the
		// static call.
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		Battle.BattleLua.setItemPicByItemId(arg0, arg1);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setItemUIPos(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes a single GameObject, read and cast the same way as in setItemPicByItemId.
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		Battle.BattleLua.setItemUIPos(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setBossHp(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Same single-GameObject pattern; the object is forwarded without further checks here.
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		Battle.BattleLua.setBossHp(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setAutoPlayer(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Reads one bool and forwards it, like setAutoType and setTimeStart.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		Battle.BattleLua.setAutoPlayer(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int useHeroSkill(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		// The bool result is pushed back, so Lua can write: local ok = BattleLua.useHeroSkill(1).
		bool o = Battle.BattleLua.useHeroSkill(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int timeOut(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Takes no arguments and returns nothing to Lua.
		Battle.BattleLua.timeOut();
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int setSystemPrint(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Reads one bool and forwards it; nothing is pushed back.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		Battle.BattleLua.setSystemPrint(arg0);
		return 0;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Destroy(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Calls the static Destroy; no object is taken from the stack, so it acts on class-level
		// state only.
		Battle.BattleLua.Destroy();
		return 0;
	}
}
