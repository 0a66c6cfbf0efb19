// Stand-in for UnityEngine.AssetBundle and TextAsset (the engine is not rebuilt): a bundle is a
// zip whose entries are asset paths ("Assets/Arts/UIRoot/UIRoot.prefab"); a .prefab loads as a
// GameObject template, text as a TextAsset, art and sound as a named placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }

    public partial class AudioClip : Object { }

    public sealed partial class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var b = new AssetBundle();
            using (var zip = new ZipArchive(new MemoryStream(binary)))
                foreach (ZipArchiveEntry e in zip.Entries)
                    using (var s = e.Open())
                    using (var m = new MemoryStream()) { s.CopyTo(m); b.entries[e.FullName] = m.ToArray(); }
            return b;
        }

        public bool Contains(string name) { return entries.ContainsKey(name); }

        public Object LoadAsset(string name, Type type)
        {
            byte[] data;
            if (!entries.TryGetValue(name, out data)) return null;
            string assetName = Path.GetFileNameWithoutExtension(name), text = Encoding.UTF8.GetString(data);
            if (name.EndsWith(".prefab")) { GameObject go = Prefabs.Parse(text); go.name = assetName; return go; }
            if (type == typeof(AudioClip)) return new AudioClip { name = assetName };
            if (type == typeof(Material)) return new Material(Shader.Find("Standard")) { name = assetName };
            return new TextAsset { name = assetName, text = text };
        }

        public void Unload(bool unloadAllLoadedObjects) { entries.Clear(); }
    }

    public sealed partial class WWW
    {
        AssetBundle bundle;
        /// <summary>The downloaded bytes opened as a bundle (a zip), or null when they are not one.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && error == null)
                    try { bundle = AssetBundle.LoadFromMemory(bytes); } catch (InvalidDataException) { }
                return bundle;
            }
        }
    }
}
