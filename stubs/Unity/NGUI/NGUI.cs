// Stand-in for the NGUI plug-in's widgets (NGUI is not shipped): sizes, values and texts held
// plainly; a label prints each text it is given, which is this program's "screen".
using System;
using UnityEngine;

public partial class UIRect : MonoBehaviour
{
    public float alpha = 1f;
}

public partial class UIWidget : UIRect
{
    public int width = 100;
    public int height = 100;
}

public partial class UISprite : UIWidget
{
    public string spriteName;
}

public partial class UILabel : UIWidget
{
    [SerializeField] string value = "";

    public string text
    {
        get { return value; }
        set
        {
            if (this.value == (value ?? "") && this.value != "") return;
            this.value = value ?? "";
            Console.WriteLine("[label] " + Path(transform) + ": " + this.value);
        }
    }

    internal static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
}

public partial class UIProgressBar : MonoBehaviour
{
    public float value;
}

public partial class UISlider : UIProgressBar
{
}

public partial class UIPanel : UIRect
{
    /// <summary>The visible area in virtual pixels; the screen size unless the scene sets it.</summary>
    public Vector2 viewSize = new Vector2(Screen.width, Screen.height);

    public Vector2 GetViewSize() { return viewSize; }
}

public static partial class NGUITools
{
    public static bool GetActive(Behaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }
    public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }
}

/// <summary>Time that ignores the time scale.</summary>
public static class RealTime
{
    public static float time { get { return Time.unscaledTime; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public partial class UICamera : MonoBehaviour
{
    /// <summary>The object under the pointer: the host sets it to what the player clicks.</summary>
    public static GameObject hoveredObject;
}

public partial class UIAtlas : MonoBehaviour { }

public static partial class NGUIDebug
{
    public static void Log(params object[] objs) { Debug.Log(string.Join(", ", objs)); }
}
