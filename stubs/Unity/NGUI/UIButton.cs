// Stand-in for NGUI's UIButton and EventDelegate (NGUI is not shipped): a button runs its
// onClick delegates when it gets the OnClick message; a delegate calls a method by name on a
// target behaviour, or a C# callback.
using System.Collections.Generic;
using UnityEngine;

public partial class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

[System.Serializable]
public partial class EventDelegate
{
    public delegate void Callback();

    Callback callback;
    public MonoBehaviour target { get; set; }
    public string methodName { get; set; }

    public EventDelegate() { }
    public EventDelegate(Callback call) { callback = call; }

    public bool Execute()
    {
        if (callback != null) callback();
        else if (target && target.enabled) PlayerLoop.Call(target, methodName);
        else return false;
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }
}
