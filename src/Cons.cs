/*
 * Holds global game settings as string constants and mutable static flags. InitGameConst applies
 * startup settings: it turns off Dabug output, keeps the screen awake, targets 60 frames per
 * second, and derives isShowSecret. The debug flags it reads must therefore be set before it is
 * called.
 */
using UnityEngine;
using Dabuger;

public class Cons
{

    //游戏 相关常量设置区
    public enum SystemLanguage
    {
        SC, EN, TC
    }

    public const string EDITOR_DOOR_URL_KEY = "EDITOR_DOOR_URL_KEY";
    public const string IS_SHOW_GUIDE_KEY = "IS_SHOW_GUIDE_KEY";
    public const string SYS_LANG_KEY = "SYS_LANG_KEY";
    public const string FIRST_LAUNCH_KEY = "FIRSH_LAUNCH";

    //系统界面 共同文字
    public const string SYSTEM_COMMON_TEXT_01 = "加载中……";
    public const string SYSTEM_COMMON_TEXT_02 = "正在解压……";

    public static bool isForceShowSecret = false;
    public static bool isNguiDebug = false;//nggui启动模式
    public static bool isENC = false;
    public static bool OPEN_YOUME_CHAT = false;
    public static bool IS_HAVE_SHADOW = true;
    public static bool IS_SHOW_FPS = false;
    public static bool IS_SHOW_FPS_BIG = true;

    public static bool isShowSecret = false;
    public static int isSendDebugToDoor = 0;// 0是不 1 是
    public static bool isRunInEditor = Application.isEditor;
    public static string bundleIdentifier = Application.bundleIdentifier;

    public static string AppVersion = Application.version;

    public static bool isInitSDK = false;

    public static bool isDownLoad = false;

    public static SystemLanguage curSystemLanguage = SystemLanguage.SC;

    public static string platform = "Android";

    /// <summary>
    /// Both start at zero, and InitGameConst does not assign them.
    /// </summary>
    public static int SCREEN_W = 0;
    public static int SCREEN_H = 0;

    public static void InitGameConst()
    {

        Dabug.isEnable = false;

        //-----------------------------------------程序相关设置
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep; //保持手机不休眠
        Application.targetFrameRate = 60;   //设置 帧率
        // In the editor, isShowSecret is true whatever the three flags below hold.
        if (Application.isEditor)
        {
            Cons.isShowSecret = true;
        }
        else
        {
            // On a device, any one flag enables it. For example, IS_SHOW_FPS true with the other
            // two false still gives isShowSecret true.
            if (Cons.isForceShowSecret || Cons.isNguiDebug || Cons.IS_SHOW_FPS)
            {
                Cons.isShowSecret = true;
            }
            else
            {
                Cons.isShowSecret = false;
            }
        }
    }
}
