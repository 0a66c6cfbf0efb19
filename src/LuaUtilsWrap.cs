/*
 * Exposes the static helpers of LuaUtils to Lua scripts through LuaInterface. Register pairs each
 * Lua-visible name with a static callback, adds one getter-only field isEditor, and hands both
 * tables to LuaScriptMgr.RegisterLib under the global name LuaUtils. Each callback follows the Lua
 * C-function convention: it reads its arguments from the Lua stack by 1-based index, converts them
 * to C# types, forwards them to the matching LuaUtils method, pushes any result and returns how
 * many values it pushed. Register must run against a Lua state before scripts can call any of
 * these names.
 */
using System;
using LuaInterface;
using UnityEngine;

public class LuaUtilsWrap
{
        /// <summary>
        /// Cached once, so GetClassType pushes this stored Type object instead of evaluating typeof
        /// on each call.
        /// </summary>
        private static Type classType = typeof(LuaUtils);

	public static void Register(IntPtr L)
	{
                // The strings, not the C# method names, are what scripts call, so renaming a
                // string here breaks every script that uses the old name. The entry named New maps
                // to the constructor wrapper rather than to a LuaUtils method.
                LuaMethod[] regs = new LuaMethod[]
                {
			new LuaMethod("NGUIDebugLog", NGUIDebugLog),
			new LuaMethod("ShowSystemTime", ShowSystemTime),
			new LuaMethod("GetCurSystemLanguage", GetCurSystemLanguage),
			new LuaMethod("GetDeltaTime", GetDeltaTime),
			new LuaMethod("OpenURL", OpenURL),
			new LuaMethod("AddComponentByName", AddComponentByName),
			new LuaMethod("AddCapsuleCollider", AddCapsuleCollider),
			new LuaMethod("GetComponentsByName", GetComponentsByName),
			new LuaMethod("SetGameobjectDontDestroy", SetGameobjectDontDestroy),
			new LuaMethod("SetRenderSettings", SetRenderSettings),
			new LuaMethod("SetCameraCullingMask", SetCameraCullingMask),
			new LuaMethod("Arabic2Roman", Arabic2Roman),
			new LuaMethod("singleDigitToRoman", singleDigitToRoman),
			new LuaMethod("ScaleTheModel", ScaleTheModel),
			new LuaMethod("AdjustModelOrder", AdjustModelOrder),
			new LuaMethod("AdjustParticleOrder", AdjustParticleOrder),
			new LuaMethod("AdjustParticleSize", AdjustParticleSize),
			new LuaMethod("SetLightShadowType", SetLightShadowType),
			new LuaMethod("AddSpinWithDrag", AddSpinWithDrag),
			new LuaMethod("AddClickBodyPlayAni", AddClickBodyPlayAni),
			new LuaMethod("AddSeagullAction", AddSeagullAction),
			new LuaMethod("AddWorldCameraAction", AddWorldCameraAction),
			new LuaMethod("AddUISliderHelper", AddUISliderHelper),
			new LuaMethod("GetDeviceModel", GetDeviceModel),
			new LuaMethod("GetDeviceUniqueIdentifier", GetDeviceUniqueIdentifier),
			new LuaMethod("GetOperatingSystem", GetOperatingSystem),
			new LuaMethod("SendRepeatingNotification", SendRepeatingNotification),
			new LuaMethod("NotificationMessage", NotificationMessage),
			new LuaMethod("CleanNotification", CleanNotification),
			new LuaMethod("CleanNotificationByID", CleanNotificationByID),
			new LuaMethod("New", _CreateLuaUtils),
			new LuaMethod("GetClassType", GetClassType),
                };

                // The null third argument gives isEditor no setter, so scripts can read it through
                // get_isEditor but nothing here writes it back.
                LuaField[] fields = new LuaField[]
                {
			new LuaField("isEditor", get_isEditor, null),
                };

		LuaScriptMgr.RegisterLib(L, "LuaUtils", typeof(LuaUtils), regs, fields, typeof(object));
	}

	/// <summary>
	/// The attribute lets this static method be handed to native Lua as a LuaCSFunction callback on
	/// ahead-of-time compiled platforms. Every callback in this class carries it, and any new
	/// wrapper needs it too.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLuaUtils(IntPtr L)
	{
		// lua_gettop returns the number of arguments on the stack, so only a bare LuaUtils.New()
		// creates an instance; LuaUtils.New(x) reaches the error branch.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			LuaUtils obj = new LuaUtils();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error and does not return normally, so the trailing return 0
			// exists only to satisfy the compiler.
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaUtils.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isEditor(IntPtr L)
	{
		// The static flag is read again on each access rather than captured at registration time.
		LuaScriptMgr.Push(L, LuaUtils.isEditor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NGUIDebugLog(IntPtr L)
	{
		// CheckArgsCount is given the exact number of arguments expected, here one; the message is
		// then read as a string from stack index 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string message = LuaScriptMgr.GetLuaString(L, 1);
		LuaUtils.NGUIDebugLog(message);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowSystemTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string format = LuaScriptMgr.GetLuaString(L, 1);
		LuaUtils.ShowSystemTime(format);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurSystemLanguage(IntPtr L)
	{
		// Zero expected arguments; the language comes back as an int and reaches Lua as a number.
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaUtils.GetCurSystemLanguage();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDeltaTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Lua numbers arrive as double and are passed through unconverted here, unlike the int and
		// float casts in the other wrappers.
		double vt = LuaScriptMgr.GetNumber(L, 1);
		double o = LuaUtils.GetDeltaTime(vt);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenURL(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string url = LuaScriptMgr.GetLuaString(L, 1);
		LuaUtils.OpenURL(url);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddComponentByName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// GetUnityObject is asked for a GameObject at index 1, and the cast relies on it returning
		// that type or null.
		GameObject controller = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		string name = LuaScriptMgr.GetLuaString(L, 2);
		// The new Component is pushed back as the single return value, so the script can configure
		// it further.
		Component o = LuaUtils.AddComponentByName(controller, name);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddCapsuleCollider(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameObject controller = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		Component o = LuaUtils.AddCapsuleCollider(controller);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetComponentsByName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameObject controller = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		string name = LuaScriptMgr.GetLuaString(L, 2);
		Component[] o = LuaUtils.GetComponentsByName(controller, name);
		// PushArray sends the whole Component array to Lua as one value, which is why the method
		// returns 1 however many components are found.
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGameobjectDontDestroy(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameObject controller = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		LuaUtils.SetGameobjectDontDestroy(controller);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetRenderSettings(IntPtr L)
	{
		// Seven arguments in fixed order: ambient light, fog density, fog start depth, fog colour,
		// fog mode, reflection intensity and reflection bounces. Only positions 2 and 3 are read
		// as numbers and narrowed to float; the rest are read as strings.
		LuaScriptMgr.CheckArgsCount(L, 7);
		string ambientLight = LuaScriptMgr.GetLuaString(L, 1);
		float flog_density = (float)LuaScriptMgr.GetNumber(L, 2);
		float fog_start_depth = (float)LuaScriptMgr.GetNumber(L, 3);
		string fog_color = LuaScriptMgr.GetLuaString(L, 4);
		string fogMode = LuaScriptMgr.GetLuaString(L, 5);
		string reflectionIntensity = LuaScriptMgr.GetLuaString(L, 6);
		string reflectionBounces = LuaScriptMgr.GetLuaString(L, 7);
		LuaUtils.SetRenderSettings(ambientLight, flog_density, fog_start_depth, fog_color, fogMode, reflectionIntensity, reflectionBounces);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCameraCullingMask(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameObject controller = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		// The cast truncates toward zero, so a fractional mask such as 5.9 becomes 5 before it
		// reaches LuaUtils.
		int layers = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaUtils.SetCameraCullingMask(controller, layers);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Arabic2Roman(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Truncation example: a Lua value of 14.7 becomes 14 before conversion, and -2.5 becomes
		// -2.
		int num = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = LuaUtils.Arabic2Roman(num);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int singleDigitToRoman(IntPtr L)
	{
		// Two numeric arguments, the digit and its level, both truncated to int in that order.
		LuaScriptMgr.CheckArgsCount(L, 2);
		int number = (int)LuaScriptMgr.GetNumber(L, 1);
		int level = (int)LuaScriptMgr.GetNumber(L, 2);
		string o = LuaUtils.singleDigitToRoman(number, level);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ScaleTheModel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The first argument is a Transform, not a GameObject as in the Add wrappers, so scripts
		// must pass the transform itself.
		Transform go = (Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(Transform));
		float x = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaUtils.ScaleTheModel(go, x);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AdjustModelOrder(IntPtr L)
	{
		// The overload is chosen by argument count: two arguments call the form without a render
		// queue, three add one, and any other count raises a Lua error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			Transform go = (Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(Transform));
			float z = (float)LuaScriptMgr.GetNumber(L, 2);
			LuaUtils.AdjustModelOrder(go, z);
			return 0;
		}
		else if (count == 3)
		{
			Transform go = (Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(Transform));
			float z = (float)LuaScriptMgr.GetNumber(L, 2);
			// Example: AdjustModelOrder(t, 0.5, 3000) reaches this branch with z 0.5 and
			// renderQueue 3000.
			int renderQueue = (int)LuaScriptMgr.GetNumber(L, 3);
			LuaUtils.AdjustModelOrder(go, z, renderQueue);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaUtils.AdjustModelOrder");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AdjustParticleOrder(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Transform go = (Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(Transform));
		// The render queue is truncated to int, so 3000.9 arrives as 3000.
		int renderQueue = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaUtils.AdjustParticleOrder(go, renderQueue);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AdjustParticleSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Transform go = (Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(Transform));
		// The scale factor is narrowed from double to float before LuaUtils applies it.
		float times = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaUtils.AdjustParticleSize(go, times);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLightShadowType(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string ShadowType = LuaScriptMgr.GetLuaString(L, 1);
		LuaUtils.SetLightShadowType(ShadowType);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddSpinWithDrag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameObject body = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		// GetBoolean reads the second argument as the auto-rotate flag.
		bool isAutoRotate = LuaScriptMgr.GetBoolean(L, 2);
		LuaUtils.AddSpinWithDrag(body, isAutoRotate);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddClickBodyPlayAni(IntPtr L)
	{
		// Three arguments in order: the body, the object holding the animation, then the default
		// animation name as a string.
		LuaScriptMgr.CheckArgsCount(L, 3);
		GameObject body = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		GameObject animationObject = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		string defaultAnimationName = LuaScriptMgr.GetLuaString(L, 3);
		LuaUtils.AddClickBodyPlayAni(body, animationObject, defaultAnimationName);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddSeagullAction(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameObject controller = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		// The returned SeagullAction is pushed so the script keeps a handle to the added
		// component.
		SeagullAction o = LuaUtils.AddSeagullAction(controller);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddWorldCameraAction(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameObject controller = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		LuaUtils.AddWorldCameraAction(controller);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddUISliderHelper(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameObject controller = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		// As with SeagullAction, the added helper is the single return value.
		UISliderHelper o = LuaUtils.AddUISliderHelper(controller);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDeviceModel(IntPtr L)
	{
		// Zero-argument getter: each of the three device queries pushes exactly one string.
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = LuaUtils.GetDeviceModel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDeviceUniqueIdentifier(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = LuaUtils.GetDeviceUniqueIdentifier();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOperatingSystem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = LuaUtils.GetOperatingSystem();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendRepeatingNotification(IntPtr L)
	{
		// Five arguments: notification ID, hour span, minute offset, title and description; the
		// three numbers are each truncated to int.
		LuaScriptMgr.CheckArgsCount(L, 5);
		int pnotificationID = (int)LuaScriptMgr.GetNumber(L, 1);
		int hourSpan = (int)LuaScriptMgr.GetNumber(L, 2);
		int minOffest = (int)LuaScriptMgr.GetNumber(L, 3);
		string title = LuaScriptMgr.GetLuaString(L, 4);
		string description = LuaScriptMgr.GetLuaString(L, 5);
		LuaUtils.SendRepeatingNotification(pnotificationID, hourSpan, minOffest, title, description);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NotificationMessage(IntPtr L)
	{
		// Eight arguments. Positions 4 to 8 hold minutes, hour, day, month and year, smallest unit
		// first, the reverse of the usual year-first order, so swapping two of them shifts the
		// scheduled time without any error.
		LuaScriptMgr.CheckArgsCount(L, 8);
		int pnotificationID = (int)LuaScriptMgr.GetNumber(L, 1);
		string title = LuaScriptMgr.GetLuaString(L, 2);
		string description = LuaScriptMgr.GetLuaString(L, 3);
		int minutes = (int)LuaScriptMgr.GetNumber(L, 4);
		int hour = (int)LuaScriptMgr.GetNumber(L, 5);
		int day = (int)LuaScriptMgr.GetNumber(L, 6);
		int month = (int)LuaScriptMgr.GetNumber(L, 7);
		int year = (int)LuaScriptMgr.GetNumber(L, 8);
		LuaUtils.NotificationMessage(pnotificationID, title, description, minutes, hour, day, month, year);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanNotification(IntPtr L)
	{
		// No arguments are accepted, and nothing is returned to Lua.
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaUtils.CleanNotification();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanNotificationByID(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The ID is truncated to int in the same way as pnotificationID in the two scheduling
		// wrappers above.
		int id = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaUtils.CleanNotificationByID(id);
		return 0;
	}
}
