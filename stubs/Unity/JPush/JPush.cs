// Stand-in for the JPush push-notification plug-in (a device service, not rebuilt): no device
// pushes events here, so initialising and adding a listener only print.
using System;
using UnityEngine;

namespace JPush
{
    public static partial class JPushBinding
    {
        public static void setDebug(bool enable) { Console.WriteLine("[jpush] debug " + enable); }

        public static void initJPush(string gameObject, string appKey)
        {
            Console.WriteLine("[jpush] initialised for " + gameObject);
        }
    }

    public partial class CustomEventObj
    {
        public const string EVENT_ADD_LOCAL_NOTIFICATION = "EVENT_ADD_LOCAL_NOTIFICATION";
        public string type;
    }

    public partial class JPushEventManager
    {
        public static readonly JPushEventManager instance = new JPushEventManager();

        public void addEventListener(string type, GameObject target, string method)
        {
            Console.WriteLine("[jpush] " + target.name + "." + method + " listens to " + type);
        }
    }
}
