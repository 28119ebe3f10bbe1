// Stand-in for UnityEngine's Rigidbody: velocity, forces and gravity, moved by Physics each step (the Unity engine is not available here).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_FreezeRotation;

        Vector3 m_Velocity;
        // Forces are applied at the next physics step, as in Unity: velocity changes gathered here.
        Vector3 m_PendingVelocityChange;

        public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }
        public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        // Bodies are never rotated by this stand-in; the flag is kept for the scripts.
        public bool freezeRotation { get => m_FreezeRotation; set => m_FreezeRotation = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: m_PendingVelocityChange += force * (Time.fixedDeltaTime / m_Mass); break;
                case ForceMode.Acceleration: m_PendingVelocityChange += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: m_PendingVelocityChange += force / m_Mass; break;
                case ForceMode.VelocityChange: m_PendingVelocityChange += force; break;
            }
        }

        /// <summary>One physics step of dt seconds: forces and gravity change the velocity; returns the move to make.</summary>
        internal Vector3 Integrate(float dt, Vector3 gravity)
        {
            if (m_IsKinematic)
            {
                m_PendingVelocityChange = Vector3.zero;
                return Vector3.zero;
            }
            m_Velocity += m_PendingVelocityChange;
            m_PendingVelocityChange = Vector3.zero;
            if (m_UseGravity) m_Velocity += gravity * dt;
            return m_Velocity * dt;
        }
    }
}
