using UnityEngine;

namespace Battle
{
    /// <summary>
    /// A cubic curve from P0 to P3 walked in maxCount equal steps. P1 and P2 lift the curve: they
    /// are offsets from the points one and two thirds along the straight line, so (0, h, 0) for
    /// both makes an arc h high.
    /// </summary>
    public class Bezier
    {
        private Vector3 p0, p1, p2, p3;
        private int maxCount = 1;
        private int count;

        public bool IsEnd { get { return count >= maxCount; } }

        public void setP0(Vector3 p) { p0 = p; }
        public void setP1(Vector3 p) { p1 = p; }
        public void setP2(Vector3 p) { p2 = p; }
        public void setP3(Vector3 p) { p3 = p; }

        public void setMaxCount(int n)
        {
            maxCount = n < 1 ? 1 : n;
            count = 0;
        }

        /// <summary>The next point of the walk.</summary>
        public Vector3 GetPoint()
        {
            count++;
            return at((float)count / maxCount);
        }

        /// <summary>The point after the current one, to face along the curve.</summary>
        public Vector3 GetNextPoint()
        {
            return at((float)(count + 1) / maxCount);
        }

        private Vector3 at(float t)
        {
            Vector3 c1 = p0 + (p3 - p0) / 3f + p1;
            Vector3 c2 = p0 + (p3 - p0) * (2f / 3f) + p2;
            float u = 1 - t;
            return u * u * u * p0 + 3 * u * u * t * c1 + 3 * u * t * t * c2 + t * t * t * p3;
        }
    }
}
