// Stand-in for UnityEngine.Animator (the engine is not rebuilt): a prefab lists the states with
// { "name", "length", "loop", "events": [ { "time", "function" } ] }; the first is the default.
// The current state runs on simulated time at `speed`; an event sends its function name to the
// GameObject (SendMessage), as a clip's animation event does. Changes of state are instant.
using System.Collections.Generic;

namespace UnityEngine
{
    [System.Serializable]
    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public bool loop;
        public List<AnimatorEvent> events = new List<AnimatorEvent>();
    }

    [System.Serializable]
    public class AnimatorEvent
    {
        public float time;
        public string @function;
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public bool loop { get; internal set; }
        public bool IsName(string n) { return n == name; }
    }

    /// <summary>A MonoBehaviour here so that the player loop advances it each frame.</summary>
    public partial class Animator : MonoBehaviour
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        public float speed = 1f;
        public bool applyRootMotion;
        AnimatorState current;
        float time;
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        AnimatorState Current { get { return current ?? (current = states.Count > 0 ? states[0] : null); } }

        public static int StringToHash(string name)
        {
            int h = 17;
            foreach (char c in name) h = unchecked(h * 31 + c);
            return h;
        }

        public bool HasState(int layer, int stateHash) { return states.Exists(s => StringToHash(s.name) == stateHash); }
        public bool IsInTransition(int layer) { return false; }
        public void SetInteger(string name, int value) { ints[name] = value; }

        /// <summary>Without a time, a state already playing goes on; with one it starts there.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            AnimatorState s = states.Find(x => x.name == stateName);
            if (s == null) { Debug.LogWarning("Animator " + name + ": no state " + stateName); return; }
            if (s == Current && float.IsNegativeInfinity(normalizedTime)) return;
            current = s;
            time = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime * s.length;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            AnimatorState s = Current;
            return s == null ? new AnimatorStateInfo() : new AnimatorStateInfo { name = s.name, loop = s.loop, normalizedTime = time / s.length };
        }

        void Update()
        {
            AnimatorState s = Current;
            if (s == null || speed == 0 || Time.deltaTime == 0) return;
            float from = time;
            time += Time.deltaTime * speed;
            int last = s.loop ? (int)(time / s.length) : 0;
            for (int k = s.loop ? (int)(from / s.length) : 0; k <= last; k++)
                foreach (AnimatorEvent e in s.events.ToArray())
                {
                    float at = k * s.length + e.time;
                    if (at < from || at >= time) continue;
                    gameObject.SendMessage(e.function);
                    if (current != s || !this) return;
                }
        }
    }
}
