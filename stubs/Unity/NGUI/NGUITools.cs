// Stand-ins for NGUI's NGUITools, UIAtlas and RealTime.time (NGUI is not shipped).
using UnityEngine;

public static partial class NGUITools
{
    public static bool GetActive(Behaviour b) { return b != null && b.enabled && b.gameObject.activeInHierarchy; }
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
}

public partial class UIAtlas : MonoBehaviour { }

public static partial class RealTime
{
    public static float time { get { return Time.unscaledTime; } }
}
