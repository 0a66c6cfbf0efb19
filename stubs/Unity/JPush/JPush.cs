// Stand-in for the JPush push-notification plug-in (a device service, not rebuilt): it keeps the
// listeners and tells each of its events to the object and method registered for it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JPush
{
    public static partial class JPushBinding
    {
        internal static string gameObjectName;

        public static void setDebug(bool enable) { Console.WriteLine("[jpush] debug " + enable); }

        public static void initJPush(string gameObject, string appKey)
        {
            gameObjectName = gameObject;
            Console.WriteLine("[jpush] initialised for " + gameObject);
        }
    }

    public partial class CustomEventObj
    {
        public const string EVENT_ADD_LOCAL_NOTIFICATION = "EVENT_ADD_LOCAL_NOTIFICATION";
        public string type;
        public Dictionary<string, object> arguments = new Dictionary<string, object>();

        public CustomEventObj(string type) { this.type = type; }
    }

    public partial class JPushEventManager
    {
        public static readonly JPushEventManager instance = new JPushEventManager();
        readonly List<(string type, GameObject target, string method)> listeners = new List<(string, GameObject, string)>();

        public void addEventListener(string type, GameObject target, string method) { listeners.Add((type, target, method)); }

        public void dispatchEvent(CustomEventObj evt)
        {
            foreach (var l in listeners.ToArray())
                if (l.type == evt.type && l.target) l.target.SendMessage(l.method, evt, SendMessageOptions.DontRequireReceiver);
        }
    }
}
