/*
 * Exposes Engine.AssetLoader to Lua scripts through LuaScriptMgr. Register builds a table of
 * method callbacks and a table of field getter/setter pairs, then registers both under the Lua
 * name "Engine.AssetLoader" with MonoBehaviour as the base type. Each method callback follows the
 * same steps: check the stack size, read the loader instance from stack slot 1, convert the
 * remaining slots to .NET arguments, call the instance, push any result, and return how many
 * values were pushed. Methods that return an IEnumerator only hand the enumerator back to Lua, and
 * nothing in these callbacks advances it.
 */
using System;
using LuaInterface;
using UnityEngine;

public class Engine_AssetLoaderWrap
{
	/// <summary>
	/// Cached once so that GetClassType can push the same Type object on every call without calling
	/// typeof again.
	/// </summary>
	static Type classType = typeof(Engine.AssetLoader);

	public static void Register(IntPtr L)
	{
		// Each entry maps the name Lua sees to a static callback. "New" goes to a callback that
		// always raises an error, and "__eq" supplies the equality metamethod used when Lua
		// compares two loader values with ==.
		LuaMethod[] regs = new LuaMethod[]
		{
		    new LuaMethod("loadResources", loadResources),
		    new LuaMethod("loadSoundClip", loadSoundClip),
		    new LuaMethod("loadMusicClip", loadMusicClip),
		    new LuaMethod("loadAsset", loadAsset),
		    new LuaMethod("loadAssetAtlas", loadAssetAtlas),
		    new LuaMethod("initDep", initDep),
		    new LuaMethod("GetBundleDep", GetBundleDep),
		    new LuaMethod("OpenBundleStartWith", OpenBundleStartWith),
		    new LuaMethod("GetBundleListStartWith", GetBundleListStartWith),
		    new LuaMethod("OpenBundle", OpenBundle),
		    new LuaMethod("OpenBundleReal", OpenBundleReal),
		    new LuaMethod("OpenBundleSync", OpenBundleSync),
		    new LuaMethod("OpenAssetCallBackForLua", OpenAssetCallBackForLua),
		    new LuaMethod("OpenAssetCallback", OpenAssetCallback),
		    new LuaMethod("OpenAssetBundle", OpenAssetBundle),
		    new LuaMethod("AddCommonBundle", AddCommonBundle),
		    new LuaMethod("AddUnloadFalseBundle", AddUnloadFalseBundle),
		    new LuaMethod("cleanOpenedAssets", cleanOpenedAssets),
		    new LuaMethod("CleanUp", CleanUp),
		    new LuaMethod("CleanBundle", CleanBundle),
		    new LuaMethod("CleanBundleReal", CleanBundleReal),
		    new LuaMethod("CleanBundleByAssetName", CleanBundleByAssetName),
		    new LuaMethod("UnloadAll", UnloadAll),
		    new LuaMethod("RealUnloadAll", RealUnloadAll),
		    new LuaMethod("initAllDep", initAllDep),
		    new LuaMethod("GetBundleDep2", GetBundleDep2),
		    new LuaMethod("New", _CreateEngine_AssetLoader),
		    new LuaMethod("GetClassType", GetClassType),
		    new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a getter with a setter. Instance is given a null setter, so Lua can
		// read the static singleton but has no callback through which to assign it.
		LuaField[] fields = new LuaField[]
		{
		    new LuaField("openedAssets", get_openedAssets, set_openedAssets),
		    new LuaField("assetsConfig", get_assetsConfig, set_assetsConfig),
		    new LuaField("openedBundles", get_openedBundles, set_openedBundles),
		    new LuaField("commonBundles", get_commonBundles, set_commonBundles),
		    new LuaField("unloadFalseBundles", get_unloadFalseBundles, set_unloadFalseBundles),
		    new LuaField("Instance", get_Instance, null),
		};

		// Passing typeof(MonoBehaviour) as the base type lets lookups that miss in these tables
		// fall back to members registered for MonoBehaviour.
		LuaScriptMgr.RegisterLib(L, "Engine.AssetLoader", typeof(Engine.AssetLoader), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateEngine_AssetLoader(IntPtr L)
	{
		// luaL_error raises a Lua error and does not return normally, so Lua code that calls
		// AssetLoader.New() gets an error instead of an object. The return below only satisfies
		// the C# signature.
		LuaDLL.luaL_error(L, "Engine.AssetLoader class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the Type object itself, which is one value on the stack, so the callback returns
		// 1.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_openedAssets(IntPtr L)
	{
		// Slot 1 holds the value that Lua indexed. If it does not resolve to a loader, the error
		// message depends on its Lua type: a plain table means the member name is unknown, and
		// anything else is reported as indexing a nil value.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) LuaDLL.luaL_error(L, "unknown member name openedAssets");
			else LuaDLL.luaL_error(L, "attempt to index openedAssets on a nil value");
		}

		// The null branch above ends in luaL_error, which does not return, so obj is non-null
		// whenever execution reaches this line.
		LuaScriptMgr.PushObject(L, obj.openedAssets);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_assetsConfig(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) LuaDLL.luaL_error(L, "unknown member name assetsConfig");
			else LuaDLL.luaL_error(L, "attempt to index assetsConfig on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.assetsConfig);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_openedBundles(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) LuaDLL.luaL_error(L, "unknown member name openedBundles");
			else LuaDLL.luaL_error(L, "attempt to index openedBundles on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.openedBundles);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_commonBundles(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) LuaDLL.luaL_error(L, "unknown member name commonBundles");
			else LuaDLL.luaL_error(L, "attempt to index commonBundles on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.commonBundles);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_unloadFalseBundles(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) LuaDLL.luaL_error(L, "unknown member name unloadFalseBundles");
			else LuaDLL.luaL_error(L, "attempt to index unloadFalseBundles on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.unloadFalseBundles);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// Reads the static property directly, so no self argument is taken from the stack. This
		// getter works whether Lua indexes the class table or an instance.
		LuaScriptMgr.Push(L, Engine.AssetLoader.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_openedAssets(IntPtr L)
	{
		// Setters share the null check used by the getters. The new value is read from slot 3
		// because Lua's assignment hook passes (object, key, value) in slots 1, 2 and 3.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) LuaDLL.luaL_error(L, "unknown member name openedAssets");
			else LuaDLL.luaL_error(L, "attempt to index openedAssets on a nil value");
		}

		// GetNetObject is given the exact dictionary type. The value Lua assigns therefore has to
		// be a .NET Dictionary of that type, not a Lua table of names to objects.
		obj.openedAssets = (System.Collections.Generic.Dictionary<string,UnityEngine.Object>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<string,UnityEngine.Object>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_assetsConfig(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) LuaDLL.luaL_error(L, "unknown member name assetsConfig");
			else LuaDLL.luaL_error(L, "attempt to index assetsConfig on a nil value");
		}

		// Same pattern as the other setters: slot 3 is converted to Engine.AssetsConfig and
		// replaces the whole reference held by the loader.
		obj.assetsConfig = (Engine.AssetsConfig)LuaScriptMgr.GetNetObject(L, 3, typeof(Engine.AssetsConfig));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_openedBundles(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) LuaDLL.luaL_error(L, "unknown member name openedBundles");
			else LuaDLL.luaL_error(L, "attempt to index openedBundles on a nil value");
		}

		obj.openedBundles = (System.Collections.Generic.Dictionary<string,Engine.AssetBundleData>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<string,Engine.AssetBundleData>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_commonBundles(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) LuaDLL.luaL_error(L, "unknown member name commonBundles");
			else LuaDLL.luaL_error(L, "attempt to index commonBundles on a nil value");
		}

		obj.commonBundles = (System.Collections.Generic.Dictionary<string,bool>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<string,bool>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_unloadFalseBundles(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) LuaDLL.luaL_error(L, "unknown member name unloadFalseBundles");
			else LuaDLL.luaL_error(L, "attempt to index unloadFalseBundles on a nil value");
		}

		obj.unloadFalseBundles = (System.Collections.Generic.Dictionary<string,bool>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<string,bool>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int loadResources(IntPtr L)
	{
		// A count of 2 means self plus one argument, which matches the colon call form, for
		// example loader:loadResources("name").
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The type name string is passed so that a wrong or missing self value can be reported by
		// its expected class.
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Object o = obj.loadResources(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int loadSoundClip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.AudioClip o = obj.loadSoundClip(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int loadMusicClip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.AudioClip o = obj.loadMusicClip(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int loadAsset(IntPtr L)
	{
		// loadAsset has two C# overloads, and the number of stack values picks between them.
		// loader:loadAsset("a") leaves 2 values and calls the name-only overload, while
		// loader:loadAsset("a", someType) leaves 3 and calls the overload that also takes a
		// System.Type.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			UnityEngine.Object o = obj.loadAsset(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			// Slot 3 must convert to a System.Type, for example a value returned by some class's
			// GetClassType.
			System.Type arg1 = LuaScriptMgr.GetTypeObject(L, 3);
			UnityEngine.Object o = obj.loadAsset(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		// Any other stack size, such as 1 or 4, falls through to this error.
		LuaDLL.luaL_error(L, "invalid arguments to method: Engine.AssetLoader.loadAsset");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int loadAssetAtlas(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Object o = obj.loadAssetAtlas(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int initDep(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		// The loader method returns an enumerator, and this callback pushes it unchanged. Whatever
		// receives it on the Lua side is responsible for iterating it.
		System.Collections.IEnumerator o = obj.initDep();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBundleDep(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		System.Collections.Generic.List<string> o = obj.GetBundleDep(arg0);
		// PushObject is used for the List so that Lua receives the .NET list object rather than a
		// Lua table built from it.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenBundleStartWith(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Same shape as OpenBundle: a single string argument goes in and the loader's enumerator
		// comes back, pushed unchanged.
		System.Collections.IEnumerator o = obj.OpenBundleStartWith(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBundleListStartWith(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		System.Collections.Generic.List<string> o = obj.GetBundleListStartWith(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		System.Collections.IEnumerator o = obj.OpenBundle(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenBundleReal(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		System.Collections.IEnumerator o = obj.OpenBundleReal(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenBundleSync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Unlike OpenBundle and OpenBundleReal, which return enumerators, this call returns an
		// AssetBundle directly, and that bundle is pushed.
		UnityEngine.AssetBundle o = obj.OpenBundleSync(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenAssetCallBackForLua(IntPtr L)
	{
		// Takes four stack values: self, a string, a Lua table and a Lua function. Both the table
		// and the function are passed to the loader as Lua-side references, and nothing is pushed
		// back.
		LuaScriptMgr.CheckArgsCount(L, 4);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		LuaTable arg1 = LuaScriptMgr.GetLuaTable(L, 3);
		LuaFunction arg2 = LuaScriptMgr.GetLuaFunction(L, 4);
		obj.OpenAssetCallBackForLua(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenAssetCallback(IntPtr L)
	{
		// Slot 3 can hold either a Lua function or a .NET OACallback delegate. The Lua type of
		// that slot decides which conversion is used.
		LuaScriptMgr.CheckArgsCount(L, 3);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
        Engine.AssetLoader.OACallback arg1 = null;
		LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

		// A value that is not a function is expected to already be an OACallback delegate.
		// GetNetObject converts it with that type.
		if (funcType3 != LuaTypes.LUA_TFUNCTION)
		{
			arg1 = (Engine.AssetLoader.OACallback)LuaScriptMgr.GetNetObject(L, 3, typeof(Engine.AssetLoader.OACallback));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			// The Lua function is wrapped in a delegate that captures both func and the state L.
			// Each time it is invoked, BeginPCall records the stack top, the single callback
			// argument is pushed, PCall runs the function with one argument, and EndPCall restores
			// the stack to the recorded top.
			arg1 = (param0) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(top, 1);
				func.EndPCall(top);
			};
		}

		// The delegate is handed to the loader, and only the returned enumerator goes back to Lua.
		// The callback itself runs whenever the loader invokes it.
		System.Collections.IEnumerator o = obj.OpenAssetCallback(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenAssetBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		System.Collections.IEnumerator o = obj.OpenAssetBundle(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddCommonBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The loader method returns nothing, so this callback returns 0 and Lua receives no
		// values.
		obj.AddCommonBundle(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddUnloadFalseBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.AddUnloadFalseBundle(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int cleanOpenedAssets(IntPtr L)
	{
		// A count of 1 means only self is passed, for example loader:cleanOpenedAssets().
		LuaScriptMgr.CheckArgsCount(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		obj.cleanOpenedAssets();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanUp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		obj.CleanUp();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Takes self and one string. Like the other Clean callbacks, it pushes nothing and returns
		// 0.
		obj.CleanBundle(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanBundleReal(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.CleanBundleReal(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanBundleByAssetName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.CleanBundleByAssetName(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnloadAll(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		obj.UnloadAll();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RealUnloadAll(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		// Same argument rule as UnloadAll: self only, and no result is pushed.
		obj.RealUnloadAll();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int initAllDep(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		// Unlike initDep, this returns no enumerator, so the callback pushes nothing and Lua gets
		// no value.
		obj.initAllDep();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBundleDep2(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Engine.AssetLoader obj = (Engine.AssetLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Engine.AssetLoader");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Returns a List of strings just as GetBundleDep does, and the list is pushed the same way
		// with PushObject.
		System.Collections.Generic.List<string> o = obj.GetBundleDep2(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both operands are cast with "as", so any value that is not a UnityEngine.Object becomes
		// null. The == below uses UnityEngine.Object's equality operator; under that operator, two
		// such non-Unity values compare equal because both are null, and a destroyed Unity object
		// compares equal to null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		// The comparison result is pushed as a Lua boolean, which is the single value that __eq
		// returns.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
