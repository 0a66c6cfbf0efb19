/*
 * Exposes the static members of RankingUtility to Lua scripts through LuaInterface. Register first
 * binds each wrapper to a Lua-side name. Each wrapper then reads its arguments from the Lua stack,
 * calls the matching RankingUtility method and returns how many results it pushed. Only New and
 * GetClassType push a result; the others push nothing.
 */
using System;
using LuaInterface;

public class RankingUtilityWrap
{
	private static Type classType = typeof(RankingUtility);

	public static void Register(IntPtr L)
	{
		var methods = new LuaMethod[]
		{
			new LuaMethod("Auth", Auth),
			new LuaMethod("ShowLeaderboardUI", ShowLeaderboardUI),
			new LuaMethod("ReportScoreNormal", ReportScoreNormal),
			new LuaMethod("LoadAchievements", LoadAchievements),
			new LuaMethod("ReportAchievementScore", ReportAchievementScore),
			new LuaMethod("SetSuccessAuth", SetSuccessAuth),
			new LuaMethod("ReportAchievementLevelUp", ReportAchievementLevelUp),
			new LuaMethod("ShowAchievementsUI", ShowAchievementsUI),
			new LuaMethod("New", _CreateRankingUtility),
			new LuaMethod("GetClassType", GetClassType),
		};

		var fields = new LuaField[]
		{
		};

		// Registers the table as Lua library "RankingUtility" with no fields and object as base
		// type, so scripts call these wrappers by the names listed above.
		LuaScriptMgr.RegisterLib(L, "RankingUtility", typeof(RankingUtility), methods, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateRankingUtility(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New takes no arguments; passing any raises a Lua error instead of constructing an
		// instance.
		if (count == 0)
		{
			RankingUtility obj = new RankingUtility();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: RankingUtility.New");
			return 0;
		}
	}

	/// <summary>
	/// Push the type of RankingUtility to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Auth(IntPtr L)
	{
		// Each wrapper checks the exact argument count before reading arguments, which sit at
		// stack positions starting at 1.
		LuaScriptMgr.CheckArgsCount(L, 0);
		RankingUtility.Auth();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowLeaderboardUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		RankingUtility.ShowLeaderboardUI();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReportScoreNormal(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The cast truncates toward zero, so a Lua score of 1234.9 is reported as 1234.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		RankingUtility.ReportScoreNormal(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadAchievements(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RankingUtility.LoadAchievementsHandler arg0 = null;
		LuaTypes funcType = LuaDLL.lua_type(L, 1);

		// If argument 1 is not a Lua function, it is read as an existing .NET object and cast to
		// the handler type.
		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			 arg0 = (RankingUtility.LoadAchievementsHandler)LuaScriptMgr.GetNetObject(L, 1, typeof(RankingUtility.LoadAchievementsHandler));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 1);
			// The closure keeps L and func, so each callback pushes param0 as the only argument
			// and runs the Lua function between BeginPCall and EndPCall.
			arg0 = (param0) => 
			{
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(top, 1);
				func.EndPCall(top);
			};
		}

		// The cast to int truncates, so 3.7 becomes 3.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		RankingUtility.LoadAchievements(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReportAchievementScore(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		RankingUtility.ReportAchievementScore(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSuccessAuth(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		RankingUtility.SetSuccessAuth(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReportAchievementLevelUp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		double arg1 = LuaScriptMgr.GetNumber(L, 2);
		RankingUtility.ReportAchievementLevelUp(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowAchievementsUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		RankingUtility.ShowAchievementsUI();
		return 0;
	}

}
