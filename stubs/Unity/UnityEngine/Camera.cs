// Stand-in for UnityEngine.Camera (the engine is not rebuilt): maps world points to screen pixels
// and back through its transform, with a perspective or an orthographic projection.
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 1f;
        public float fieldOfView = 60f;
        public int cullingMask = -1;

        /// <summary>Half the view's height at depth z, in world units.</summary>
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(l.z), aspect = (float)Screen.width / Screen.height;
            return new Vector3((l.x / (h * aspect) + 1) / 2 * Screen.width, (l.y / h + 1) / 2 * Screen.height, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = HalfHeight(s.z), aspect = (float)Screen.width / Screen.height;
            var l = new Vector3((s.x / Screen.width * 2 - 1) * h * aspect, (s.y / Screen.height * 2 - 1) * h, s.z);
            return transform.position + transform.rotation * l;
        }
    }
}
