// Stand-ins for UnityEngine's audio components (the engine is not rebuilt): nothing is heard;
// a source prints one line per clip it plays ("[audio] music name" / "[audio] sound name").
using System;

namespace UnityEngine
{
    public partial class AudioListener : Behaviour { }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float pitch = 1f, volume = 1f;
        public int priority = 128;

        public void Play() { if (clip != null) Console.WriteLine("[audio] music " + clip.name + (mute ? " (muted)" : "")); }
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null && !mute) Console.WriteLine("[audio] sound " + c.name); }
    }

    public partial class Camera
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }
}
