using UnityEngine;
using LuaInterface;

public class Stage : MonoBehaviour
{
	void Start(){
		LuaInterface.LuaState lua = Engine.LuaController.LuaMgr.lua;
		LuaInterface.LuaTable S4_lua_obj = lua ["stage_obj"] as LuaInterface.LuaTable;
		LuaInterface.LuaFunction f_Start = S4_lua_obj ["Start"] as LuaInterface.LuaFunction;
		if (f_Start != null) {
			Engine.LuaController.Instance.callFunction (f_Start);
		}
	}

	void Update(){
	}
}
