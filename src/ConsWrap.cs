/// <summary>
/// Exposes the static settings of Cons to Lua scripts as a library named Cons. Register must run on
/// a Lua state before scripts touch Cons. It hands RegisterLib a table of callable functions and a
/// table of fields, and each field pairs a getter with either a setter or null. Every callback
/// follows the Lua C-function contract: it reads its arguments from the stack of L and returns how
/// many values it pushed back. Getters push the live value of the matching Cons member, and setters
/// write a converted stack value into it, so Lua and C# share the same static state.
/// </summary>
public class ConsWrap
{
	public ConsWrap()
	{
	}

	/// <summary>
	/// Held in a static so that GetClassType can push the Type without looking it up on each call.
	/// </summary>
	private static System.Type classType = typeof(Cons);

	public static void Register(System.IntPtr L)
	{
		// The strings here are the keys that scripts call. Renaming one breaks any Lua code that
		// still uses the old key, even if the C# method keeps its name.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("InitGameConst", InitGameConst),
			new LuaMethod("New", _CreateCons),
			new LuaMethod("GetClassType", GetClassType),
		};

		// The first six entries pass null as the setter, so Lua has no write path for them. The
		// remaining entries can be both read and assigned from scripts.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("EDITOR_DOOR_URL_KEY", get_EDITOR_DOOR_URL_KEY, null),
			new LuaField("IS_SHOW_GUIDE_KEY", get_IS_SHOW_GUIDE_KEY, null),
			new LuaField("SYS_LANG_KEY", get_SYS_LANG_KEY, null),
			new LuaField("FIRST_LAUNCH_KEY", get_FIRST_LAUNCH_KEY, null),
			new LuaField("SYSTEM_COMMON_TEXT_01", get_SYSTEM_COMMON_TEXT_01, null),
			new LuaField("SYSTEM_COMMON_TEXT_02", get_SYSTEM_COMMON_TEXT_02, null),
			new LuaField("isForceShowSecret", get_isForceShowSecret, set_isForceShowSecret),
			new LuaField("isNguiDebug", get_isNguiDebug, set_isNguiDebug),
			new LuaField("isENC", get_isENC, set_isENC),
			new LuaField("OPEN_YOUME_CHAT", get_OPEN_YOUME_CHAT, set_OPEN_YOUME_CHAT),
			new LuaField("IS_HAVE_SHADOW", get_IS_HAVE_SHADOW, set_IS_HAVE_SHADOW),
			new LuaField("IS_SHOW_FPS", get_IS_SHOW_FPS, set_IS_SHOW_FPS),
			new LuaField("IS_SHOW_FPS_BIG", get_IS_SHOW_FPS_BIG, set_IS_SHOW_FPS_BIG),
			new LuaField("isShowSecret", get_isShowSecret, set_isShowSecret),
			new LuaField("isSendDebugToDoor", get_isSendDebugToDoor, set_isSendDebugToDoor),
			new LuaField("isRunInEditor", get_isRunInEditor, set_isRunInEditor),
			new LuaField("bundleIdentifier", get_bundleIdentifier, set_bundleIdentifier),
			new LuaField("AppVersion", get_AppVersion, set_AppVersion),
			new LuaField("isInitSDK", get_isInitSDK, set_isInitSDK),
			new LuaField("isDownLoad", get_isDownLoad, set_isDownLoad),
			new LuaField("curSystemLanguage", get_curSystemLanguage, set_curSystemLanguage),
			new LuaField("platform", get_platform, set_platform),
			new LuaField("SCREEN_W", get_SCREEN_W, set_SCREEN_W),
			new LuaField("SCREEN_H", get_SCREEN_H, set_SCREEN_H),
		};

		// Binds both arrays under the global name Cons, with System.Object given as the base type.
		LuaScriptMgr.RegisterLib(L, "Cons", typeof(Cons), regs, fields, typeof(System.Object));
	}

	/// <summary>
	/// Marks the static method as a callback that native Lua code may invoke, which ahead-of-time
	/// builds require for C# functions handed to Lua.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateCons(System.IntPtr L)
	{
		// lua_gettop gives the number of arguments Lua passed: Cons.New() yields 0, while
		// Cons.New(5) yields 1.
		int count = LuaInterface.LuaDLL.lua_gettop(L);

		// Only the parameterless constructor is exposed, so any argument count other than zero
		// falls through to the error below.
		if (count == 0)
		{
			Cons obj = new Cons();
			// The new instance is the single result, which matches the return value of 1.
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		// luaL_error raises a Lua error with this message in the calling script instead of
		// producing an object.
		LuaInterface.LuaDLL.luaL_error(L, "invalid arguments to method: Cons.New");
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		// Pushes the Type object cached in classType, so every call returns the same Type.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_EDITOR_DOOR_URL_KEY(System.IntPtr L)
	{
		// Each getter reads the Cons member at the moment of access, so Lua sees any change made
		// on the C# side on its next read.
		LuaScriptMgr.Push(L, Cons.EDITOR_DOOR_URL_KEY);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_IS_SHOW_GUIDE_KEY(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.IS_SHOW_GUIDE_KEY);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_SYS_LANG_KEY(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.SYS_LANG_KEY);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_FIRST_LAUNCH_KEY(System.IntPtr L)
	{
		// Scripts receive "FIRSH_LAUNCH", which is not the same as the field name. Anything
		// already stored or compared under it depends on the spelling staying as it is.
		LuaScriptMgr.Push(L, Cons.FIRST_LAUNCH_KEY);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_SYSTEM_COMMON_TEXT_01(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.SYSTEM_COMMON_TEXT_01);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_SYSTEM_COMMON_TEXT_02(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.SYSTEM_COMMON_TEXT_02);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_isForceShowSecret(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.isForceShowSecret);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_isNguiDebug(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.isNguiDebug);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_isENC(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.isENC);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_OPEN_YOUME_CHAT(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.OPEN_YOUME_CHAT);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_IS_HAVE_SHADOW(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.IS_HAVE_SHADOW);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_IS_SHOW_FPS(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.IS_SHOW_FPS);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_IS_SHOW_FPS_BIG(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.IS_SHOW_FPS_BIG);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_isShowSecret(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.isShowSecret);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_isSendDebugToDoor(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.isSendDebugToDoor);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_isRunInEditor(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.isRunInEditor);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_bundleIdentifier(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.bundleIdentifier);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_AppVersion(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.AppVersion);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_isInitSDK(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.isInitSDK);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_isDownLoad(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.isDownLoad);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_curSystemLanguage(System.IntPtr L)
	{
		// The cast to System.Enum selects the enum overload of Push, so Lua receives the enum
		// value rather than a plain number path.
		LuaScriptMgr.Push(L, (System.Enum)Cons.curSystemLanguage);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_platform(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.platform);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_SCREEN_W(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.SCREEN_W);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_SCREEN_H(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, Cons.SCREEN_H);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_isForceShowSecret(System.IntPtr L)
	{
		// A setter finds the assigned value in stack slot 3, because slots 1 and 2 hold the table
		// and the key, in the order of a Lua __newindex call (t, k, v).
		Cons.isForceShowSecret = LuaScriptMgr.GetBoolean(L, 3);
		// Setters leave no results on the Lua stack, so they return 0.
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_isNguiDebug(System.IntPtr L)
	{
		Cons.isNguiDebug = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_isENC(System.IntPtr L)
	{
		Cons.isENC = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_OPEN_YOUME_CHAT(System.IntPtr L)
	{
		Cons.OPEN_YOUME_CHAT = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_IS_HAVE_SHADOW(System.IntPtr L)
	{
		Cons.IS_HAVE_SHADOW = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_IS_SHOW_FPS(System.IntPtr L)
	{
		Cons.IS_SHOW_FPS = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_IS_SHOW_FPS_BIG(System.IntPtr L)
	{
		Cons.IS_SHOW_FPS_BIG = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_isShowSecret(System.IntPtr L)
	{
		Cons.isShowSecret = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_isSendDebugToDoor(System.IntPtr L)
	{
		// This field is numeric, unlike the boolean flags around it, so the value is read as a Lua
		// number and truncated toward zero: 1.9 becomes 1, and -0.5 becomes 0.
		Cons.isSendDebugToDoor = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_isRunInEditor(System.IntPtr L)
	{
		Cons.isRunInEditor = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_bundleIdentifier(System.IntPtr L)
	{
		// The string read from slot 3 is stored as is. Nothing here checks its format.
		Cons.bundleIdentifier = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_AppVersion(System.IntPtr L)
	{
		Cons.AppVersion = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_isInitSDK(System.IntPtr L)
	{
		Cons.isInitSDK = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_isDownLoad(System.IntPtr L)
	{
		Cons.isDownLoad = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_curSystemLanguage(System.IntPtr L)
	{
		// GetNetObject converts slot 3 to Cons.SystemLanguage, and the result is then cast back to
		// the enum. This mirrors the enum push in get_curSystemLanguage.
		Cons.curSystemLanguage = (Cons.SystemLanguage)LuaScriptMgr.GetNetObject(L, 3, typeof(Cons.SystemLanguage));
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_platform(System.IntPtr L)
	{
		Cons.platform = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_SCREEN_W(System.IntPtr L)
	{
		// Screen sizes arrive as Lua numbers and are truncated toward zero: 1280.7 is stored as
		// 1280.
		Cons.SCREEN_W = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_SCREEN_H(System.IntPtr L)
	{
		// This follows the same truncation rule as SCREEN_W, so both dimensions are stored as
		// whole numbers.
		Cons.SCREEN_H = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int InitGameConst(System.IntPtr L)
	{
		// CheckArgsCount demands exactly zero arguments, so a call such as Cons.InitGameConst(1)
		// fails before any initialisation runs.
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Runs on the shared static state. Fields that Lua reads afterwards reflect whatever this
		// call sets.
		Cons.InitGameConst();
		return 0;
	}
}
