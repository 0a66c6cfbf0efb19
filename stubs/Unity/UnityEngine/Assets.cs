// Stand-ins for UnityEngine's AssetBundle and the asset types it gives (the engine is not
// rebuilt). A bundle is a zip archive whose entries are asset paths ("Assets/Arts/x/y.prefab"):
// a .prefab gives a GameObject template, text files a TextAsset, art a blank placeholder object.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Null when the bytes are not a bundle, as Unity gives.</summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            try
            {
                var bundle = new AssetBundle();
                using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry e in zip.Entries)
                        using (var s = e.Open())
                        {
                            var ms = new MemoryStream();
                            s.CopyTo(ms);
                            bundle.entries[e.FullName] = ms.ToArray();
                        }
                return bundle;
            }
            catch (InvalidDataException) { return null; }
        }


        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object LoadAsset(string name, Type type)
        {
            if (destroyed || !entries.TryGetValue(name, out byte[] data)) return null;
            if (loaded.TryGetValue(name, out Object o)) return o;
            string ext = Path.GetExtension(name).ToLowerInvariant();
            string shortName = Path.GetFileNameWithoutExtension(name);
            if (ext == ".prefab") o = Prefabs.Parse(Encoding.UTF8.GetString(data));
            else if (ext == ".txt" || ext == ".json" || ext == ".xml" || ext == ".bytes" || ext == ".lua") o = new TextAsset(data);
            else if (type == typeof(Object) || type.IsAbstract) o = new AudioClip();
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = shortName;
            return loaded[name] = type.IsInstanceOfType(o) ? o : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in loaded.Values) if (o != null) o.DestroyNow();
            loaded.Clear();
            DestroyNow();
        }
    }

    public partial class WWW
    {
        AssetBundle bundle;
        public AssetBundle assetBundle { get { return bundle ?? (bundle = error == null ? AssetBundle.LoadFromMemory(bytes) : null); } }
    }

    public partial class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    /// <summary>A sound placeholder: only its name is known.</summary>
    public partial class AudioClip : Object { }

    /// <summary>Prints a line for each sound or music it plays: "[audio] music name (volume 0.5)".</summary>
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, isPlaying;
        public float volume = 1f, pitch = 1f;
        public int priority = 128;

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying) Console.WriteLine("[audio] music " + clip.name + " (volume " + volume + (mute ? ", muted" : "") + ")");
        }
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            Console.WriteLine("[audio] sound " + c.name + " (volume " + volumeScale * volume + (mute ? ", muted" : "") + ")");
        }
    }

    public partial class AudioListener : Behaviour { }

    public partial class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
    }
}
