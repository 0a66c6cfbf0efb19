// Stand-in for UnityEngine.GameObject (the Unity engine is not rebuilt): a named object holding
// components and a transform, found by name or path among the active scene objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool kept;
        /// <summary>False for prefab assets: they are templates, not part of the running scene.</summary>
        internal bool live;

        /// <summary>
        /// This stub accepts any int; Unity only allows layers 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// As a plain field it takes any string; Unity's tag setter rejects a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool live)
        {
            this.name = name;
            this.live = live;
            AddComponentInternal(typeof(Transform));
            if (live) PlayerLoop.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (live && was != activeInHierarchy) PlayerLoop.ActiveChanged(this, !was);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in PlayerLoop.roots.ToArray())
            {
                if (!root.activeInHierarchy) continue;
                if (parts.Length == 1)
                {
                    Transform t = root.transform.SelfAndDescendants().FirstOrDefault(x => x.name == name && x.gameObject.activeInHierarchy);
                    if (t != null) return t.gameObject;
                }
                else if (root.name == parts[0])
                {
                    Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        internal Component AddComponentInternal(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentInternal(type);
            if (live && activeInHierarchy) PlayerLoop.Awaken(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents(type)).ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type).FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls the method of that name, public or private, on every MonoBehaviour here.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = PlayerLoop.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                PlayerLoop.Invoke(c, m, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        internal GameObject CloneTree(Transform parent, bool makeLive)
        {
            var copy = new GameObject(makeLive ? name + "(Clone)" : name, false) { activeSelfValue = activeSelfValue, layer = layer, tag = tag };
            Transform src = transform;
            copy.transform.localPosition = src.localPosition;
            copy.transform.localRotation = src.localRotation;
            copy.transform.localScale = src.localScale;
            foreach (Component c in components.Skip(1))
            {
                var cc = c.CloneComponent();
                cc.owner = copy;
                copy.components.Add(cc);
            }
            foreach (Transform child in src.children) child.gameObject.CloneTree(copy.transform, false);
            if (parent != null) copy.transform.SetParentRaw(parent);
            if (makeLive)
            {
                if (parent == null) PlayerLoop.roots.Add(copy);
                copy.MakeLive();
            }
            return copy;
        }

        internal void MakeLive()
        {
            foreach (Transform t in transform.SelfAndDescendants()) t.gameObject.live = true;
            if (activeInHierarchy) PlayerLoop.ActiveChanged(this, true);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            Transform t = transform;
            foreach (Transform child in t.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray()) c.DestroyNow();
            base.DestroyNow();
            if (t.parent != null) t.parent.children.Remove(t);
            PlayerLoop.roots.Remove(this);
        }
    }
}
