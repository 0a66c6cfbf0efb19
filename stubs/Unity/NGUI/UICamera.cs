// Stand-ins for NGUI's UICamera and RealTime (NGUI is not shipped): the event camera marker
// and the frame time that ignores the time scale.
using UnityEngine;

public partial class UICamera : MonoBehaviour { }

public static partial class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
