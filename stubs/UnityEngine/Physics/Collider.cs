// Stand-in for the Unity engine: Collider, the base of the physics stand-in's shapes (no dynamics).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;
        bool m_IsTrigger;
        // the step of the physics stand-in in which this collider was last seen, and its centre then
        internal int m_LastStep;
        internal Vector3 m_LastCenter;

        public Collider()
        {
            Physics.Register(this);
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        /// <summary>The world-space box around the collider's shape.</summary>
        public Bounds bounds
        {
            get { return GetWorldShape().bounds; }
        }

        /// <summary>Enabled, not destroyed, on an active object in a scene.</summary>
        internal bool IsLive
        {
            get { return !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }

        internal virtual PhysicsShape GetWorldShape()
        {
            return PhysicsShape.Capsule(transform.position, 0f, 0f);
        }

        internal static float MaxAbs(float a, float b)
        {
            return Math.Max(Math.Abs(a), Math.Abs(b));
        }
    }
}
