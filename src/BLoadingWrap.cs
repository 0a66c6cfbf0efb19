using System;
using LuaInterface;

/// <summary>
/// Lua binding of BLoading.LoadLevelAsync, by which Lua starts a battle with its data table.
/// </summary>
public class BLoadingWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("LoadLevelAsync", LoadLevelAsync),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "BLoading", typeof(BLoading), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadLevelAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		BLoading.LoadLevelAsync(arg0);
		return 0;
	}
}
