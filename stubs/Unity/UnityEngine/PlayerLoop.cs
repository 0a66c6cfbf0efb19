// Stand-in for the Unity player loop (the engine is not rebuilt). The host (examples/Player or a
// test) calls the public members: set the paths, load the first scene, step frames, pause.
// Order in a frame: Start, FixedUpdate (0.02 s steps), Update, timers, coroutines, LateUpdate,
// end-of-frame destroys, then a scene switch asked for during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(float at, Action act)> delays = new List<(float, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;
        internal static AsyncOperation pendingScene;
        internal static string pendingSceneName;

        /// <summary>Set by Application.Quit: the host ends the program.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The project's Assets folder: scenes, Resources, and the sources of bundles.</summary>
        public static string AssetsRoot { get; private set; }

        /// <summary>Sets the folders and starts a fresh world: no objects, time at zero.</summary>
        public static void Setup(string assetsRoot, string streamingAssetsFolder, string persistentDataFolder)
        {
            foreach (GameObject r in roots.ToArray()) r.DestroyNow();
            roots.Clear(); behaviours.Clear(); destroyQueue.Clear(); delays.Clear();
            pendingScene = null; fixedAccumulator = 0; QuitRequested = false;
            Time.Reset();
            AssetsRoot = assetsRoot;
            Application.streamingAssetsPath = "file://" + streamingAssetsFolder;
            Application.persistentDataPath = persistentDataFolder;
            PlayerPrefs.Reload();
            SceneManagement.SceneManager.activeName = "";
        }

        /// <summary>Loads the first scene at once, as the player does on launch.</summary>
        public static void LoadFirstScene(string name)
        {
            SceneManagement.SceneManager.LoadSceneAsync(name);
            SwitchScene();
        }

        /// <summary>Runs one frame of dt seconds of (unscaled) time.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Input.NextFrame();
            foreach (MonoBehaviour b in Active())
                if (!b.started) { b.started = true; Call(b, "Start"); }
            fixedAccumulator += Time.deltaTime;
            // Catch-up steps have no limit here, so a long dt runs every FixedUpdate that is due.
            // Unity caps a frame's time by Time.maximumDeltaTime, which defaults to a third of a
            // second.
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Active()) if (b.started) Call(b, "FixedUpdate");
            }
            foreach (MonoBehaviour b in Active()) if (b.started) Call(b, "Update");
            foreach (var d in delays.Where(d => d.at <= Time.time).ToArray()) { delays.Remove(d); Guard(d.act); }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (!c.done && b && b.gameObject.activeInHierarchy && c.Ready()) c.Step();
                b.coroutines.RemoveAll(c => c.done);
            }
            foreach (MonoBehaviour b in Active()) if (b.started) Call(b, "LateUpdate");
            while (destroyQueue.Count > 0)
            {
                Object[] q = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in q) o.DestroyNow();
            }
            if (pendingScene != null) SwitchScene();
        }

        /// <summary>Sends OnApplicationPause(paused) to every MonoBehaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) Call(b, "OnApplicationPause", paused);
        }

        static IEnumerable<MonoBehaviour> Active()
        {
            return behaviours.ToArray().Where(b => b && b.enabled && b.gameObject.activeInHierarchy);
        }

        static void SwitchScene()
        {
            AsyncOperation op = pendingScene;
            string name = pendingSceneName;
            pendingScene = null;
            foreach (GameObject r in roots.ToArray()) if (!r.kept) r.DestroyNow();
            SceneManagement.SceneManager.activeName = name;
            if (!Prefabs.BuildScene(name)) Debug.Log("[scene] " + name + " has nothing to build yet");
            // The switch happens at the end of the step that asked for it and ignores
            // allowSceneActivation. Unity holds an async scene load until that flag is true.
            op.isDone = true;
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour b) || b.awoken) return;
            b.awoken = true;
            behaviours.Add(b);
            Call(b, "Awake");
            if (b.enabled && !b.destroyed) Call(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                if (t.gameObject != go && !t.gameObject.activeSelf) continue;
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (!(c is MonoBehaviour b)) continue;
                    if (nowActive) { if (!b.awoken) Awaken(b); else if (b.enabled) Call(b, "OnEnable"); }
                    else if (b.awoken)
                    {
                        if (b.enabled) Call(b, "OnDisable");
                        b.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void Delay(float seconds, Action act) { delays.Add((Time.time + seconds, act)); }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal static void Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m != null) Invoke(c, m, arg);
        }

        internal static void Invoke(object target, MethodInfo m, object arg)
        {
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Here any message method that returns IEnumerator becomes a coroutine. Unity
                // allows this for Start and some event messages, but rejects Update, FixedUpdate
                // and LateUpdate as coroutines.
                if (result is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Guard(Action act)
        {
            try { act(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>A running coroutine: a stack of iterators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly MonoBehaviour owner;
        object wait;
        float waitUntil;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready()
        {
            switch (wait)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= waitUntil;
                case WWW w: return w.isDone;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        internal void Step()
        {
            try
            {
                while (!done && stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    wait = top.Current;
                    if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                    if (wait is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            done = true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }
}
