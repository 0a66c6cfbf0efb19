// Stand-ins for UnityEngine's SystemInfo, SystemLanguage, ColorUtility and the render, light and
// particle settings the Lua helpers change (the engine is not rebuilt): the device is this host;
// settings are held plainly.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum SystemLanguage { ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "stand-in device (" + RuntimeInformation.OSArchitecture + ")"; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        /// <summary>Stable for this host.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }

    public static class ColorUtility
    {
        /// <summary>Reads "#RRGGBB" or "#RRGGBBAA".</summary>
        public static bool TryParseHtmlString(string html, out Color color)
        {
            color = Color.white;
            if (html == null || !html.StartsWith("#") || (html.Length != 7 && html.Length != 9)
                || !uint.TryParse(html.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
            if (html.Length == 7) v = v << 8 | 0xff;
            color = new Color((v >> 24) / 255f, (v >> 16 & 0xff) / 255f, (v >> 8 & 0xff) / 255f, (v & 0xff) / 255f);
            return true;
        }
    }

    public enum LightShadows { None, Hard, Soft }

    public partial class Light { public LightShadows shadows; }

    public partial class Material { public int renderQueue = 2000; }

    public partial class ParticleSystem { public float startSize = 1f; }

    public static partial class RenderSettings
    {
        public static Color ambientLight;
        public static float fogDensity = 0.01f, reflectionIntensity = 1f;
        public static int reflectionBounces = 1;
    }
}
