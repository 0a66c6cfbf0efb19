// Stand-ins for the Firebase, Facebook and Kochava analytics plug-ins (their services are not
// reached): each event the game sends is printed, one line each.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        static bool collectionEnabled = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled) { collectionEnabled = enabled; }

        public static void LogEvent(string name) { Print(name); }

        public static void LogEvent(string name, string parameterName, string parameterValue) { Print(name + " " + parameterName + "=" + parameterValue); }

        public static void LogEvent(string name, string parameterName, int parameterValue) { Print(name + " " + parameterName + "=" + parameterValue); }

        static void Print(string e) { if (collectionEnabled) Console.WriteLine("[firebase] " + e); }
    }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogAppEvent(string logEvent) { Console.WriteLine("[facebook] " + logEvent); }
    }
}

namespace Kochava
{
    public static class Tracker
    {
        public static void SendEvent(string eventName, string eventInfo = null) { Console.WriteLine("[kochava] " + eventName + (eventInfo == null ? "" : " " + eventInfo)); }
    }
}
