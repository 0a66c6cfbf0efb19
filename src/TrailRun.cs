/*
 * Hands the scene start to Lua: calls Start on the global table trail_obj when it is present as a
 * function; Update does nothing.
 */
using UnityEngine;
using Engine;

public class TrailRun : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		LuaInterface.LuaState lua = Engine.LuaController.LuaMgr.lua;
		LuaInterface.LuaTable trail_obj = lua ["trail_obj"] as LuaInterface.LuaTable;
		LuaInterface.LuaFunction f_Start = trail_obj ["Start"] as LuaInterface.LuaFunction;
		if (f_Start != null) {
			Engine.LuaController.Instance.callFunction (f_Start);
		}

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
