// Stand-in for the Unity engine: BoxCollider; its world shape is the axis-aligned box around the rotated, scaled box.
using System;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override PhysicsShape GetWorldShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 h = new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), Math.Abs(m_Size.z * s.z)) * 0.5f;
            Quaternion q = t.rotation;
            Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
            // Unity keeps rotated boxes oriented; here they become axis-aligned.
            Vector3 extents = new Vector3(
                Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
                Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
                Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
            return PhysicsShape.Box(t.TransformPoint(m_Center), extents);
        }
    }
}
