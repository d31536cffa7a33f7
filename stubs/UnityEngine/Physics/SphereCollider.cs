// Stand-in for the Unity engine: SphereCollider; its radius scales with the largest axis of the object's scale.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override PhysicsShape GetWorldShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            float scale = MaxAbs(MaxAbs(s.x, s.y), s.z);
            return PhysicsShape.Capsule(t.TransformPoint(m_Center), 0f, m_Radius * scale);
        }
    }
}
