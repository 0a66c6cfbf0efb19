// Stand-in for the Android side of the game (the device and its native SDKs are not rebuilt):
// AndroidJavaClass.CallStatic reaches small native-SDK stand-ins told apart by the method names
// the game calls. They answer a frame later through SendMessage to the GameObject the Java side
// names, as UnitySendMessage does. Sign-in answers succeed; every payment or order answers unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string className) { }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + methodName + "(" + string.Join(", ", args) + ")");
            if (!NativeSdk.Call(methodName, args))
                Debug.LogError("AndroidJavaClass: no native method " + methodName);
        }

        public void Dispose() { }
    }

    /// <summary>The native SDK stand-ins, one answer per method name.</summary>
    static partial class NativeSdk
    {
        static bool sdkReady, signedIn;

        static readonly Dictionary<string, Action<object[]>> methods = new Dictionary<string, Action<object[]>>
        {
            // The channel SDK answers to the "SDKManager" object.
            ["unityInit"] = a => Answer("SDKManager", "OnInitSuccess", ""),
            ["unityLogin"] = a => Answer("SDKManager", "OnLoginSuccess", (string)a[0]),
            ["unitySubmitInfo"] = a => Answer("SDKManager", "OnSubmitInfo", null),
            ["unityLogout"] = a => Answer("SDKManager", "OnLogoutSuccess", null),
            ["unityPay"] = a => Answer("SDKManager", "onPayFailure", "unpaid: " + a[2]),
            ["unityOrder"] = a => Answer("SDKManager", "onPayFailure", "unpaid: " + a[2]),
            ["unityExit"] = a => Application.Quit(),
            ["UnityCall"] = a => Console.WriteLine("[android] " + a[0]),
            // The generic SDK answers SDKMgr on the kept "DontDestroy" object: "success" signs in
            // once Init has run, and an empty pay result is SDKMgr's failure (unpaid).
            ["Init"] = a => sdkReady = true,
            ["login"] = a => Answer("DontDestroy", "LoginCallBack", (signedIn = sdkReady) ? "success" : ""),
            ["LogOut"] = a => signedIn = false,
            ["Pay"] = a => Answer("DontDestroy", "PayCallBack", ""),
            ["GameCenter"] = a => Console.WriteLine(signedIn ? "[android] game center shown" : "[android] game center: not signed in"),
        };

        internal static bool Call(string method, object[] args)
        {
            if (!methods.TryGetValue(method, out Action<object[]> act)) return false;
            act(args);
            return true;
        }

        static void Answer(string objectName, string method, object value)
        {
            PlayerLoop.Delay(0, () =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null) Debug.LogError("UnitySendMessage: no object " + objectName);
                else go.SendMessage(method, value);
            });
        }
    }
}
