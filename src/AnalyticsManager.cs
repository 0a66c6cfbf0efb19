/*
 * Forwards analytics events to Firebase Analytics, Facebook app events and Kochava, and exposes
 * the last-awakened component through a static Instance. Awake stores the instance and turns on
 * Firebase collection. Every Send method checks the channel gate before calling its SDK, so on any
 * other channel the calls do nothing. The Firebase overloads take one optional parameter as either
 * a string or an int.
 */
using UnityEngine;
using Dabuger;

public class AnalyticsManager : MonoBehaviour
{
    private static AnalyticsManager instance = null;

    public static AnalyticsManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        MyInit();
    }

    void MyInit()
    {
        instance = this;

        InitFireBase();

    }

    void InitFireBase()
    {
        InitializeFirebase();
    }

    void InitializeFirebase()
    {
        Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }

    /// <summary>
    /// True only when the channel string is exactly "1". It is read again on every send, so the
    /// result is never cached.
    /// </summary>
    bool isAllowEvents()
    {
        if (LuaConfigInfo.getChannel() == "1")
        {
            return true;
        }

        return false;
    }

    public void SendFirebaseLogEvent(string eventName)
    {
        if (isAllowEvents()) Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName);
    }

    public void SendFirebaseLogEvent(string eventName, string parameterName, string parameterValue)
    {
        if (isAllowEvents()) Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName, parameterName, parameterValue);
    }

    public void SendFirebaseLogEvent(string eventName, string parameterName, int parameterValue)
    {
        if (isAllowEvents()) Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName, parameterName, parameterValue);
    }

    public void SendFacebookLogEvent(string eventName)
    {
        if (isAllowEvents()) Facebook.Unity.FB.LogAppEvent(eventName);
    }

    public void SendKochavaLogEvent(string eventName)
    {
        if (isAllowEvents()) Kochava.Tracker.SendEvent(eventName);
    }

    public void SendKochavaLogEvent(string eventName, string eventData)
    {
        if (isAllowEvents()) Kochava.Tracker.SendEvent(eventName, eventData);
    }

    private void DebugLog(string s)
    {
        Dabug.Log(s);
    }
}
