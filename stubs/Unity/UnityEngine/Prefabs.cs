// Stand-in for Unity's serialized scenes and prefabs and for Resources (the engine is not
// rebuilt). A prefab is JSON: { "name", "active", "layer", "tag", "components": [ { "type":
// "Full.Type.Name", "<public field or property>": value } ], "children": [ ... ] }; a scene file
// Assets/Scenes/<name>.scene is a JSON list of root objects in that format. A member whose type
// is a component takes the path of an object of the same scene or prefab ("Root/child"): that
// object's component of the member's type, linked once the whole file is built.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Prefabs
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static bool BuildScene(string name)
        {
            string path = Path.Combine(PlayerLoop.AssetsRoot ?? "", "Scenes", name + ".scene");
            if (!File.Exists(path)) return false;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                List<GameObject> built = doc.RootElement.EnumerateArray().Select(e => Build(e, null)).ToList();
                Link(built);
                PlayerLoop.roots.AddRange(built);
                foreach (GameObject go in built) go.MakeLive();
            }
            return true;
        }

        /// <summary>Reads a prefab file as a template object: not in the scene until instantiated.</summary>
        public static GameObject Parse(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                GameObject go = Build(doc.RootElement, null);
                Link(new List<GameObject> { go });
                return go;
            }
        }

        static readonly List<Action<List<GameObject>>> links = new List<Action<List<GameObject>>>();

        static void Link(List<GameObject> roots)
        {
            foreach (var link in links) link(roots);
            links.Clear();
        }

        static GameObject FindBuilt(List<GameObject> roots, string path)
        {
            string[] parts = path.Split('/', 2);
            GameObject root = roots.First(r => r.name == parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
        }

        static GameObject Build(JsonElement e, Transform parent)
        {
            // { "prefab": "path" } places a copy of Resources/<path>.prefab, keeping its name.
            if (e.TryGetProperty("prefab", out JsonElement prefab))
            {
                GameObject template = Resources.Load<GameObject>(prefab.GetString());
                GameObject placed = template.CloneTree(parent, false);
                placed.name = template.name;
                return placed;
            }
            var go = new GameObject(Str(e, "name") ?? "GameObject", false);
            if (e.TryGetProperty("active", out JsonElement a)) go.activeSelfValue = a.GetBoolean();
            if (e.TryGetProperty("layer", out JsonElement l)) go.layer = l.GetInt32();
            go.tag = Str(e, "tag") ?? go.tag;
            if (parent != null) go.transform.SetParentRaw(parent);
            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    Type t = FindType(Str(c, "type"));
                    Component comp = t == typeof(Transform) ? go.transform : go.AddComponentInternal(t);
                    foreach (JsonProperty p in c.EnumerateObject())
                        if (p.Name != "type") SetMember(comp, p.Name, p.Value);
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray()) Build(c, go.transform);
            return go;
        }

        static string Str(JsonElement e, string key) { return e.TryGetProperty(key, out JsonElement v) ? v.GetString() : null; }

        internal static Type FindType(string fullName)
        {
            if (types.TryGetValue(fullName, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(x => x != null);
            if (t == null)
            {
                // As in the player, every assembly of the program counts, loaded or not yet.
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    try { Assembly.LoadFrom(dll); } catch (BadImageFormatException) { }
                t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(x => x != null);
            }
            if (t == null) throw new InvalidOperationException("prefab names an unknown component type " + fullName);
            return types[fullName] = t;
        }

        static void SetMember(object target, string member, JsonElement value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo f = target.GetType().GetField(member, flags);
            PropertyInfo p = f == null ? target.GetType().GetProperty(member, flags) : null;
            if (f == null && p == null) throw new InvalidOperationException(target.GetType().FullName + " has no member " + member);
            Type type = f != null ? f.FieldType : p.PropertyType;
            Action<object> set = v => { if (f != null) f.SetValue(target, v); else p.SetValue(target, v); };
            string path = value.ValueKind == JsonValueKind.String ? value.GetString() : null;
            if (typeof(Component).IsAssignableFrom(type) && path != null) links.Add(roots => set(FindBuilt(roots, path).GetComponent(type)));
            else set(Convert(value, type));
        }

        internal static object Convert(JsonElement v, Type type)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            float[] n = v.ValueKind == JsonValueKind.Array && v.EnumerateArray().All(x => x.ValueKind == JsonValueKind.Number)
                ? v.EnumerateArray().Select(x => (float)x.GetDouble()).ToArray() : null;
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
            if (type.IsArray)
            {
                var items = v.EnumerateArray().Select(x => Convert(x, type.GetElementType())).ToArray();
                Array arr = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, arr, items.Length);
                return arr;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement x in v.EnumerateArray()) list.Add(Convert(x, type.GetGenericArguments()[0]));
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            foreach (JsonProperty p in v.EnumerateObject()) SetMember(obj, p.Name, p.Value);
            return obj;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        /// <summary>Reads Assets/Resources/&lt;path&gt;.prefab; null when there is none.</summary>
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out GameObject go) && go) return go;
            // Only .prefab files are found, so this stub gives null for other kinds of asset, such
            // as textures or text files, which Unity's Resources.Load returns.
            string file = Path.Combine(PlayerLoop.AssetsRoot ?? "", "Resources", path + ".prefab");
            if (!File.Exists(file)) return null;
            return loaded[path] = Prefabs.Parse(File.ReadAllText(file));
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        /// <summary>
        /// Nothing is freed, including the prefabs cached by Load, and the operation is already
        /// done. Unity unloads unreferenced assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
