/*
 * Static helpers for the Lua scripts. Each is a thin call into the engine or .NET that adds the
 * conversions scripts cannot do themselves: component types found by name through reflection,
 * setting strings parsed into enums and numbers, decimal numbers turned into Roman numerals, and
 * notification calls that only write a log line.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Helpers for the Lua scripts: logs and time, URLs, components by name, render, light, camera,
/// model and particle settings, Roman numerals, device facts and local notifications (printed).
/// </summary>
public class LuaUtils
{
    public static bool isEditor
    {
        get
        {
            return Application.isEditor;
        }
    }

    public static void NGUIDebugLog(string message)
    {
        NGUIDebug.Log(message);
    }

    public static void ShowSystemTime(string format)
    {
        // The invariant culture keeps month names and separators the same on every device. A bad
        // format string throws.
        Debug.Log(DateTime.Now.ToString(format, CultureInfo.InvariantCulture));
    }

    /// <summary>The device language as a Cons.SystemLanguage value: SC, EN (any other) or TC.</summary>
    public static int GetCurSystemLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                return (int)Cons.SystemLanguage.SC;
            case SystemLanguage.ChineseTraditional:
                return (int)Cons.SystemLanguage.TC;
            default:
                return (int)Cons.SystemLanguage.EN;
        }
    }

    /// <summary>This frame's share of a per-second amount.</summary>
    public static double GetDeltaTime(double vt)
    {
        // For example, 30 per second with a 0.02 s frame gives 0.6.
        return vt * Time.deltaTime;
    }

    public static void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>A component type by its name: the game's own, or UnityEngine's.</summary>
    static Type ComponentType(string name)
    {
        // Assemblies are scanned in the order they were loaded. In each, the exact full name is
        // tried first, then the name with "UnityEngine." in front, so "Rigidbody" finds
        // UnityEngine.Rigidbody. The first Component type found wins. A game type inside a
        // namespace needs that namespace in the name.
        foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type t = a.GetType(name);
            if (t == null)
            {
                t = a.GetType("UnityEngine." + name);
            }
            if (t != null && typeof(Component).IsAssignableFrom(t))
            {
                return t;
            }
        }
        // An unknown name throws rather than returning null.
        throw new ArgumentException("no component type " + name);
    }

    public static Component AddComponentByName(GameObject controller, string name)
    {
        return controller.AddComponent(ComponentType(name));
    }

    public static Component AddCapsuleCollider(GameObject controller)
    {
        return controller.AddComponent<CapsuleCollider>();
    }

    /// <summary>The components of that type on the object and below it.</summary>
    public static Component[] GetComponentsByName(GameObject controller, string name)
    {
        // true includes inactive children, and the object itself is searched too.
        return controller.GetComponentsInChildren(ComponentType(name), true);
    }

    public static void SetGameobjectDontDestroy(GameObject controller)
    {
        // The engine keeps such an object alive when a new scene loads.
        UnityEngine.Object.DontDestroyOnLoad(controller);
    }

    /// <summary>Colors are "#RRGGBB[AA]", fogMode a FogMode name, then a float and an int.</summary>
    public static void SetRenderSettings(string ambientLight, float flog_density, float fog_start_depth, string fog_color, string fogMode, string reflectionIntensity, string reflectionBounces)
    {
        ColorUtility.TryParseHtmlString(ambientLight, out RenderSettings.ambientLight);
        RenderSettings.fogDensity = flog_density;
        RenderSettings.fogStartDistance = fog_start_depth;
        ColorUtility.TryParseHtmlString(fog_color, out RenderSettings.fogColor);
        // Case is ignored, so "exponential" gives FogMode.Exponential. An unknown name throws
        // after the earlier settings have already been applied.
        RenderSettings.fogMode = (FogMode)Enum.Parse(typeof(FogMode), fogMode, true);
        // With the invariant culture, "0.5" parses the same on every device, while "0,5" throws.
        RenderSettings.reflectionIntensity = float.Parse(reflectionIntensity, CultureInfo.InvariantCulture);
        RenderSettings.reflectionBounces = int.Parse(reflectionBounces, CultureInfo.InvariantCulture);
    }

    public static void SetCameraCullingMask(GameObject controller, int layers)
    {
        // layers is a bit mask, so 1 << 5 shows only layer 5.
        controller.GetComponent<Camera>().cullingMask = layers;
    }

    /// <summary>1..3999 in Roman numerals, digit by digit from the thousands down.</summary>
    public static string Arabic2Roman(int num)
    {
        string roman = "";
        for (int level = 3; level >= 0; level--)
        {
            // Each digit is taken from the thousands down. 1994 gives 1 → "M", 9 → "CM", 9 → "XC"
            // and 4 → "IV", so the result is "MCMXCIV". 0 gives "".
            roman += singleDigitToRoman(num / (int)Math.Pow(10, level) % 10, level);
        }
        return roman;
    }

    /// <summary>One decimal digit at level 0 (units), 1 (tens), 2 (hundreds) or 3 (thousands).</summary>
    public static string singleDigitToRoman(int number, int level)
    {
        // one holds 1, 10, 100 and 1000 for each level, and five holds 5, 50 and 500, with none
        // for the thousands.
        string[] one = { "I", "X", "C", "M" };
        string[] five = { "V", "L", "D", "" };
        // 9 pairs this level's one with the next level's one, so at level 1 it gives "XC".
        if (number == 9)
        {
            return one[level] + one[level + 1];
        }
        // 4 puts one before five, so at level 1 it gives "XL".
        if (number == 4)
        {
            return one[level] + five[level];
        }
        string roman = "";
        if (number >= 5)
        {
            roman = five[level];
        }
        // For 8 at level 0, "V" comes first, then 8 % 5 = 3 times "I", giving "VIII".
        for (int i = 0; i < number % 5; i++)
        {
            roman += one[level];
        }
        return roman;
    }

    public static void ScaleTheModel(Transform go, float x)
    {
        // Sets a uniform scale, which replaces any earlier scale.
        go.localScale = Vector3.one * x;
    }

    /// <summary>Places a model shown in the UI at depth z, and its renderers at a render queue.</summary>
    public static void AdjustModelOrder(Transform go, float z)
    {
        // Keeps local x and y and sets only local z.
        go.localPosition = new Vector3(go.localPosition.x, go.localPosition.y, z);
    }

    public static void AdjustModelOrder(Transform go, float z, int renderQueue)
    {
        AdjustModelOrder(go, z);
        AdjustParticleOrder(go, renderQueue);
    }

    public static void AdjustParticleOrder(Transform go, int renderQueue)
    {
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
        {
            // Reading material gives each renderer its own material instance, so the shared
            // material's queue does not change. Inactive children are included.
            r.material.renderQueue = renderQueue;
        }
    }

    public static void AdjustParticleSize(Transform go, float times)
    {
        foreach (ParticleSystem p in go.GetComponentsInChildren<ParticleSystem>(true))
        {
            // The sizes compound: a start size of 0.5 multiplied by 2 gives 1, and calling again
            // gives 2.
            p.startSize *= times;
        }
    }

    /// <summary>Every light's shadows: None, Hard or Soft.</summary>
    public static void SetLightShadowType(string ShadowType)
    {
        // Case is ignored, so "soft" gives Soft. Only the lights found at the time of the call
        // change, and lights created later keep their own setting.
        LightShadows shadows = (LightShadows)Enum.Parse(typeof(LightShadows), ShadowType, true);
        foreach (Light l in UnityEngine.Object.FindObjectsOfType<Light>())
        {
            l.shadows = shadows;
        }
    }

    public static void AddSpinWithDrag(GameObject body, bool isAutoRotate)
    {
        // isAutoRotate is set on the component right after AddComponent returns.
        body.AddComponent<SpinWithDrag>().isAutoRotate = isAutoRotate;
    }

    public static void AddClickBodyPlayAni(GameObject body, GameObject animationObject, string defaultAnimationName)
    {
        ClickBodyPlayAni c = body.AddComponent<ClickBodyPlayAni>();
        // The Animator comes from animationObject, not from body.
        c.animator = animationObject.GetComponent<Animator>();
        c.animationName = defaultAnimationName;
    }

    public static SeagullAction AddSeagullAction(GameObject controller)
    {
        return controller.AddComponent<SeagullAction>();
    }

    public static void AddWorldCameraAction(GameObject controller)
    {
        controller.AddComponent<WorldCameraAction>();
    }

    public static UISliderHelper AddUISliderHelper(GameObject controller)
    {
        return UISliderHelper.Get(controller);
    }

    public static string GetDeviceModel()
    {
        return SystemInfo.deviceModel;
    }

    public static string GetDeviceUniqueIdentifier()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static string GetOperatingSystem()
    {
        return SystemInfo.operatingSystem;
    }

    /// <summary>First in minOffest minutes, then every hourSpan hours.</summary>
    public static void SendRepeatingNotification(int pnotificationID, int hourSpan, int minOffest, string title, string description)
    {
        // Only writes a log line, showing the first time as now plus minOffest. For example,
        // minOffest 30 at 10:00 shows 10:30.
        Debug.Log("[notification] " + pnotificationID + " at " + DateTime.Now.AddMinutes(minOffest).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + ", every " + hourSpan + " h: " + title + " - " + description);
    }

    /// <summary>Once, at the given local time.</summary>
    public static void NotificationMessage(int pnotificationID, string title, string description, int minutes, int hour, int day, int month, int year)
    {
        // The arguments arrive smallest unit first and are passed to DateTime year first. An
        // impossible date, such as day 31 of month 4, throws.
        Debug.Log("[notification] " + pnotificationID + " at " + new DateTime(year, month, day, hour, minutes, 0).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + ": " + title + " - " + description);
    }

    public static void CleanNotification()
    {
        // Only writes a log line, and nothing is scheduled or removed.
        Debug.Log("[notification] all cleared");
    }

    public static void CleanNotificationByID(int id)
    {
        Debug.Log("[notification] " + id + " cleared");
    }
}
