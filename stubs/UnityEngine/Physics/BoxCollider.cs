// Stand-in for UnityEngine's BoxCollider (the Unity engine is not available here).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        internal override Bounds ComputeWorldBounds() => LocalBoxToWorld(m_Center, m_Size);
    }
}
