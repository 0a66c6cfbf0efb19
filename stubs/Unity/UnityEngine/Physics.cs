// Stand-ins for UnityEngine's physics components (the engine is not rebuilt): their settings are
// held; there is no simulation.
namespace UnityEngine
{
    public enum RigidbodyConstraints { FreezeAll = 126 }

    public partial class Collider : Component { }

    public partial class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float height = 2f, radius = 0.5f;
    }

    public partial class Rigidbody : Component
    {
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }
}
