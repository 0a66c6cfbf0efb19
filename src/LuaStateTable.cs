/*
 * Scene entry components. S4 calls the Start function of the global Lua table s4_lua_obj. S5 does
 * the same with s5_lua_obj, unless the scene was opened without the persistent DontDestroy object;
 * then it creates that object from Resources and starts a battle directly in debug mode.
 */
using LuaInterface;
using UnityEngine;

public class S4 : MonoBehaviour
{
	void Start(){
		LuaInterface.LuaState lua = Engine.LuaController.LuaMgr.lua;
		LuaInterface.LuaTable LS4 = lua ["s4_lua_obj"] as LuaInterface.LuaTable;
		LuaInterface.LuaFunction f_Start = LS4 ["Start"] as LuaInterface.LuaFunction;
		if (f_Start != null) {
			Engine.LuaController.Instance.callFunction (f_Start);
		}
	}

	void Update(){
	}
}

public class S5 : MonoBehaviour
{
	void Awake(){
		// Awake runs before Start, so the debug flag is already set when Start checks it.
		if (GameObject.Find ("DontDestroy") == null) {
			Battle.BattleManager.isDebug = true;
			Instantiate (Resources.Load ("ScenePrefabs/DontDestroy"));
		}
	}


	// Use this for initialization
	void Start ()
	{
		if (Battle.BattleManager.isDebug) {
			InitBattle ();
		} else {

			LuaInterface.LuaState lua = Engine.LuaController.LuaMgr.lua;
			LuaInterface.LuaTable LS5 = lua ["s5_lua_obj"] as LuaInterface.LuaTable;
			LuaInterface.LuaFunction f_Start = LS5 ["Start"] as LuaInterface.LuaFunction;
			if (f_Start != null) {
				Engine.LuaController.Instance.callFunction (f_Start);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


	void InitBattle ()
	{
		Battle.BattleLua.startBattle ();

	}
}
