/*
 * Calls the Start function of the global Lua table stage_obj when the scene starts, if that
 * function exists.
 */
using UnityEngine;
using LuaInterface;

public class Stage : MonoBehaviour
{
	void Start(){
		LuaInterface.LuaState lua = Engine.LuaController.LuaMgr.lua;
		LuaInterface.LuaTable stage_obj = lua ["stage_obj"] as LuaInterface.LuaTable;
		LuaInterface.LuaFunction f_Start = stage_obj ["Start"] as LuaInterface.LuaFunction;
		if (f_Start != null) {
			Engine.LuaController.Instance.callFunction (f_Start);
		}
	}

	void Update(){
	}
}
