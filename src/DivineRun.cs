using UnityEngine;
using Configs;
using LuaInterface;

/// <summary>
/// 天降财神脚本
/// </summary>
public class DivineRun : MonoBehaviour {

	// Use this for initialization
	void Start () {
       
        // Calls Start on the Lua global table divine_obj, if it defines one, with no arguments.
        LuaState lua = Engine.LuaController.LuaMgr.lua;
        LuaTable divine = lua["divine_obj"] as LuaTable;
        LuaFunction Start = divine["Start"] as LuaFunction;
        if (Start != null)
        {
            Engine.LuaController.Instance.callFunction(Start, new object[0]);
        }
   }
	
	// Update is called once per frame
	void Update () {
	
	}
}
