/*
 * Holds the single LuaController instance and the shared LuaScriptMgr, and calls Lua functions for
 * the other components. InitLuaController replaces any existing script manager with a newly
 * started one, then runs the entry script loaded through AssetLoader.
 */
using UnityEngine;
using LuaInterface;
namespace Engine
{
    public class LuaController : MonoBehaviour
    {

        static LuaController instance;
        static string doorFilePath = "LuaScripts/Engine/main.txt";

        public static LuaScriptMgr LuaMgr;
        public static LuaUIMgr uiMgr;
        public static LuaController Instance
        {
            get
            {
                return instance;
            }
        }
        void Awake()
        {
            // Instance stays null until this runs, and LuaBehaviour and LuaEventTrigger reach Lua
            // only through it.
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
        }
        public void InitLuaController()
        {
            if (LuaController.LuaMgr != null)
                LuaController.LuaMgr.Destroy();
            LuaController.LuaMgr = new LuaScriptMgr();
            LuaController.LuaMgr.Start();
            DoFile(doorFilePath);
        }
        void DoFile(string path)
        {
            var txt = (TextAsset)AssetLoader.Instance.loadAsset(path,typeof(TextAsset));
            LuaController.LuaMgr.DoString(txt.text);
        }
        // Update is called once per frame
        void Update()
        {
 
        }
        /// <summary>
        /// function must be a LuaFunction; args are passed through as they are, and the Lua return
        /// values come back as an array.
        /// </summary>
        internal object[] callFunction(object function, params object[] args)
        {
            return ((LuaFunction)function).Call(args);
        }
    }
}
