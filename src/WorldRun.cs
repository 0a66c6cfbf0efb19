/*
 * Hands the scene start to Lua by calling Start on the global table world_obj, skipped when that
 * entry is not a function.
 */
using UnityEngine;
using Engine;
using LuaInterface;

public class WorldRun : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		LuaState lua = Engine.LuaController.LuaMgr.lua;
		LuaTable world_obj = lua ["world_obj"] as LuaTable;
		LuaFunction f_Start = world_obj ["Start"] as LuaFunction;
		if (f_Start != null) {
			Engine.LuaController.Instance.callFunction (f_Start);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
