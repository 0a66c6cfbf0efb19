using UnityEngine;

namespace Battle
{
    public static class MyUnity
    {
        /// <summary>The first descendant of that name, searched depth first; null when none.</summary>
        public static Transform FindInChild(Transform t, string name)
        {
            foreach (Transform c in t)
            {
                Transform found = c.name == name ? c : FindInChild(c, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
