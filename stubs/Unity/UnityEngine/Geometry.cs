// Stand-in members of UnityEngine's Vector3, Color, Mathf and Transform (the engine is not
// rebuilt) that the battle uses: angles, colour blends, integer abs, rotation by Euler angles.
using System;

namespace UnityEngine
{
    public partial struct Vector3
    {
        /// <summary>The unsigned angle in degrees between two directions.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float d = from.magnitude * to.magnitude;
            return d < 1e-10f ? 0 : (float)Math.Acos(Mathf.Clamp((from.x * to.x + from.y * to.y + from.z * to.z) / d, -1, 1)) * Mathf.Rad2Deg;
        }
    }

    public partial struct Color
    {
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static partial class Mathf
    {
        public static int Abs(int v) { return Math.Abs(v); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
    }

    public partial class Transform
    {
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
    }
}
