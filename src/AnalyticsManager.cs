using UnityEngine;
using ASUI;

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
        // Set in Awake, so Instance is null before this object wakes, and the last instance to
        // wake replaces any earlier one.
        instance = this;

        InitFireBase();

    }

    void InitFireBase()
    {
    }

    void InitializeFirebase()
    {

    }

    bool isAllowEvents()
    {
        // Events are allowed only on channel "1".
        if (LuaConfigInfo.getChannel() == "1")
        {
            return true;
        }

        return false;
    }

    public void SendFirebaseLogEvent(string eventName)
    {
    }

    public void SendFirebaseLogEvent(string eventName, string parameterName, string parameterValue)
    {
    }

    public void SendFirebaseLogEvent(string eventName, string parameterName, int parameterValue)
    {
    }

    public void SendFacebookLogEvent(string eventName)
    {
    }

    public void SendKochavaLogEvent(string eventName)
    {
    }

    public void SendKochavaLogEvent(string eventName, string eventData)
    {
    }

    private void DebugLog(string s)
    {
        Dabug.Log(s);
    }
}
