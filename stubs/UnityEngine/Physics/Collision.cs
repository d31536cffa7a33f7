// Stand-in for the Unity engine: Collision and ContactPoint, what OnCollisionEnter receives.
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;

        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
    }

    /// <summary>
    /// Unity's Collision also has relativeVelocity, impulse and rigidbody; this stub lacks them.
    /// </summary>
    public class Collision
    {
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts;

        public Collider collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
    }
}
