/*
 * Exposes the static audio controls of AudioPlayer to Lua scripts. Register builds one table of
 * callable functions and one of volume properties, then hands both to LuaScriptMgr.RegisterLib
 * under the Lua name "AudioPlayer", with MonoBehaviour as the base type. Each callback reads its
 * arguments off the Lua stack, forwards them to the matching static AudioPlayer member, pushes any
 * result, and returns how many values it pushed.
 */
using System;
using UnityEngine;
using LuaInterface;

public class AudioPlayerWrap
{
	public AudioPlayerWrap()
	{
	}
	/// <summary>
	/// Returned as-is by GetClassType, so Lua receives the System.Type of AudioPlayer rather than
	/// an instance.
	/// </summary>
	private static Type classType = typeof(AudioPlayer);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetAudioMute", SetAudioMute),
			new LuaMethod("SetSoundVolume", SetSoundVolume),
			new LuaMethod("SetMusicVolume", SetMusicVolume),
			new LuaMethod("PlayBattleSound", PlayBattleSound),
			new LuaMethod("PlaySound", PlaySound),
			new LuaMethod("PlayVoice", PlayVoice),
			new LuaMethod("PlayMusic", PlayMusic),
			new LuaMethod("New", _CreateAudioPlayer),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("soundVolume", get_soundVolume, set_soundVolume),
			new LuaField("musicVolume", get_musicVolume, set_musicVolume),
		};

		// Must run before any Lua code touches AudioPlayer; until then none of the names in regs
		// or fields exist on the Lua side.
		LuaScriptMgr.RegisterLib(L, "AudioPlayer", typeof(AudioPlayer), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateAudioPlayer(IntPtr L)
	{
		// luaL_error raises a Lua error and does not return normally, so calling AudioPlayer.New
		// from Lua always fails.
		LuaDLL.luaL_error(L, "AudioPlayer class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_soundVolume(IntPtr L)
	{
		LuaScriptMgr.Push(L, AudioPlayer.soundVolume);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_musicVolume(IntPtr L)
	{
		LuaScriptMgr.Push(L, AudioPlayer.musicVolume);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_soundVolume(IntPtr L)
	{
		// The new value is read from stack slot 3, not slot 1, so slots 1 and 2 are skipped.
		AudioPlayer.soundVolume = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_musicVolume(IntPtr L)
	{
		AudioPlayer.musicVolume = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAudioMute(IntPtr L)
	{
		// CheckArgsCount enforces exactly one argument, so a missing or extra argument fails
		// before AudioPlayer is reached.
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 1);
		AudioPlayer.SetAudioMute(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSoundVolume(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Single arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
		AudioPlayer.SetSoundVolume(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMusicVolume(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Single arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
		AudioPlayer.SetMusicVolume(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayBattleSound(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		AudioSource o = AudioPlayer.PlayBattleSound(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlaySound(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		AudioSource o = AudioPlayer.PlaySound(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayVoice(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetUnityObject is asked for an AudioClip, so the argument is checked against that type
		// rather than looked up by name as in PlaySound and PlayMusic.
		AudioClip arg0 = (AudioClip)LuaScriptMgr.GetUnityObject(L, 1, typeof(AudioClip));
		AudioSource o = AudioPlayer.PlayVoice(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayMusic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		AudioSource o = AudioPlayer.PlayMusic(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Any argument that is not a UnityEngine.Object becomes null through the as cast, so two
		// such values compare equal, e.g. two Lua numbers give true.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
