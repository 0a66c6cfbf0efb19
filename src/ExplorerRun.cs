/*
 * Hands scene start-up to Lua: Start fetches the global table explorer_obj and calls its Start
 * function when that is a function.
 */
using UnityEngine;
using Configs;
using LuaInterface;

/// <summary>
/// 探宝
/// </summary>
public class ExplorerRun : MonoBehaviour
{
    void Start()
    {
        
        LuaState lua = Engine.LuaController.LuaMgr.lua;
        LuaTable exp = lua["explorer_obj"] as LuaTable;
        LuaFunction Start = exp["Start"] as LuaFunction;
        if (Start != null)
        {
            Engine.LuaController.Instance.callFunction(Start, new object[0]);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
