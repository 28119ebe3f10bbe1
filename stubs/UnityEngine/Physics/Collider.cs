// Stand-in for UnityEngine's Collider, the base of the colliders (the Unity engine is not available here).
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        /// <summary>The world-space axis-aligned box around the collider.</summary>
        public Bounds bounds => ComputeWorldBounds();

        /// <summary>The Rigidbody on this object or the nearest parent, as in Unity.</summary>
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        /// <summary>A collider of unknown shape is a point at the transform's position.</summary>
        internal virtual Bounds ComputeWorldBounds() => new Bounds(transform.position, Vector3.zero);

        /// <summary>The world AABB of a local box (center, size) carried by the transform (position, rotation, scale).</summary>
        internal Bounds LocalBoxToWorld(Vector3 center, Vector3 size)
        {
            Vector3 h = size * 0.5f;
            Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            Vector3 max = -min;
            Transform t = transform;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    center.x + ((i & 1) == 0 ? -h.x : h.x),
                    center.y + ((i & 2) == 0 ? -h.y : h.y),
                    center.z + ((i & 4) == 0 ? -h.z : h.z));
                Vector3 w = t.TransformPoint(corner);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Enabled and on an object active in the hierarchy (and not destroyed).</summary>
        internal bool IsLive => this != null && m_Enabled && gameObject != null && gameObject.activeInHierarchy;
    }
}
