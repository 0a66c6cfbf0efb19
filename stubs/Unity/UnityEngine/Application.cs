// Stand-ins for UnityEngine's Application, Screen, Time, Debug, PlayerPrefs and SceneManager
// (the engine is not rebuilt). The platform is Android, the game's target; the host sets the
// folders; time is simulated by the player loop; output is printed for a person to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string bundleIdentifier { get { return "com.example.game"; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate = -1;
        public static string persistentDataPath { get; internal set; } = "";
        /// <summary>A file:// URL to the built package, as WWW reads it.</summary>
        public static string streamingAssetsPath { get; internal set; } = "";
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
        /// <summary>Asks the host to end the program after this frame.</summary>
        public static void Quit() { Console.WriteLine("[app] quit"); PlayerLoop.QuitRequested = true; }
        /// <summary>The host's interface language.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string c = System.Globalization.CultureInfo.CurrentUICulture.Name;
                return c.StartsWith("zh-Hant") || c == "zh-TW" || c == "zh-HK" ? SystemLanguage.ChineseTraditional
                    : c.StartsWith("zh") ? SystemLanguage.ChineseSimplified : c.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static int width = 1136, height = 640;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }

        internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Console.WriteLine("[exception] " + e); }
    }

    /// <summary>Preferences kept in a file in persistentDataPath ("key=value" lines).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Reload()
        {
            values = new Dictionary<string, string>();
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                int i = line.IndexOf('=');
                if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out string v) && int.TryParse(v, out int r) ? r : defaultValue; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeName = "";

        /// <summary>The switch happens at the end of the frame: every root not kept is destroyed
        /// and Assets/Scenes/&lt;name&gt;.scene is built.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            PlayerLoop.pendingScene = op;
            PlayerLoop.pendingSceneName = sceneName;
            return op;
        }

        public static Scene GetActiveScene() { return new Scene { name = activeName }; }
    }
}
