// Stand-in for the Unity engine: CharacterController, a vertical capsule; Move moves the transform with no collision response.
using System;

namespace UnityEngine
{
    public class CharacterController : Collider
    {
        Vector3 m_Center = Vector3.zero;
        float m_Radius = 0.5f;
        float m_Height = 2f;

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

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public void Move(Vector3 motion)
        {
            // Returns nothing, unlike Unity's Move, which returns CollisionFlags describing what
            // the capsule touched.
            transform.position = transform.position + motion;
        }

        internal override PhysicsShape GetWorldShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            float r = m_Radius * MaxAbs(s.x, s.z);
            float half = Math.Max(m_Height * Math.Abs(s.y) * 0.5f, r);
            return PhysicsShape.Capsule(t.TransformPoint(m_Center), half - r, r);
        }
    }
}
