using UnityEngine;

namespace Battle
{
    /// <summary>Ground-plane helpers: the battle measures and faces on xz, ignoring height.</summary>
    public static class BattleUtils
    {
        public static float v3Distance_xz(Vector3 a, Vector3 b)
        {
            return Vector3.Distance(v3_xz(a), v3_xz(b));
        }

        public static Vector3 v3_xz(Vector3 v)
        {
            return new Vector3(v.x, 0, v.z);
        }
    }
}
