// Stand-in for the Unity engine: Physics, plain geometry with no dynamics (overlap and ray queries; trigger and collision messages after LateUpdate).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Physics
    {
        internal const int DefaultRaycastLayers = ~(1 << 2);

        // every collider made so far; destroyed ones are dropped at the next step or query
        static readonly List<Collider> s_Colliders = new List<Collider>();
        // the pairs that overlapped at the last step
        static Dictionary<ColliderPair, bool> s_Contacts = new Dictionary<ColliderPair, bool>(new ColliderPairComparer());
        static int s_Step;

        static Physics()
        {
            EngineLoop.AfterLateUpdate += Step;
        }

        internal static void Register(Collider collider)
        {
            s_Colliders.Add(collider);
        }

        static List<Collider> LiveColliders()
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            List<Collider> live = new List<Collider>();
            foreach (Collider c in s_Colliders)
                if (c.IsLive) live.Add(c);
            return live;
        }

        static bool InMask(Collider c, int layerMask)
        {
            int layer = c.gameObject.layer;
            return layer >= 0 && layer < 32 && (layerMask & (1 << layer)) != 0;
        }

        // ---- queries (triggers are hit too, as with Unity's default queriesHitTriggers)

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            PhysicsShape sphere = PhysicsShape.Capsule(position, 0f, radius);
            List<Collider> result = new List<Collider>();
            foreach (Collider c in LiveColliders())
                if (InMask(c, layerMask) && c.GetWorldShape().Overlaps(sphere)) result.Add(c);
            return result.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = CastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return CastAll(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers).ToArray();
        }

        /// <summary>Every collider the ray enters within maxDistance, nearest first.</summary>
        static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return hits;
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                float distance;
                Vector3 normal;
                if (!c.GetWorldShape().Raycast(origin, dir, out distance, out normal) || distance > maxDistance) continue;
                RaycastHit hit = new RaycastHit();
                hit.m_Point = origin + dir * distance;
                hit.m_Normal = normal;
                hit.m_Distance = distance;
                hit.m_Collider = c;
                hits.Add(hit);
            }
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return hits;
        }

        // ---- the contact step

        /// <summary>
        /// After LateUpdate: finds every overlapping pair of live colliders on different objects, then
        /// sends the trigger messages (where either is a trigger) or OnCollisionEnter (where neither is)
        /// to the enabled behaviours of both objects. A pair that no longer overlaps, or whose collider
        /// was disabled, deactivated or destroyed, gets OnTriggerExit. Unity also wants a Rigidbody or a
        /// CharacterController on one of the two; src adds no Rigidbody anywhere, so none is asked for.
        /// </summary>
        static void Step()
        {
            s_Step++;
            List<Collider> live = LiveColliders();
            PhysicsShape[] shapes = new PhysicsShape[live.Count];
            for (int i = 0; i < live.Count; i++) shapes[i] = live[i].GetWorldShape();

            Dictionary<ColliderPair, bool> now = new Dictionary<ColliderPair, bool>(new ColliderPairComparer());
            List<ColliderPair> entered = new List<ColliderPair>();
            List<ColliderPair> stayed = new List<ColliderPair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (ReferenceEquals(live[i].gameObject, live[j].gameObject)) continue;
                    if (!shapes[i].Overlaps(shapes[j])) continue;
                    ColliderPair pair = new ColliderPair(live[i], live[j], shapes[i], shapes[j]);
                    now[pair] = live[i].isTrigger || live[j].isTrigger;
                    if (s_Contacts.ContainsKey(pair)) stayed.Add(pair); else entered.Add(pair);
                }
            }
            List<KeyValuePair<ColliderPair, bool>> exited = new List<KeyValuePair<ColliderPair, bool>>();
            foreach (KeyValuePair<ColliderPair, bool> kv in s_Contacts)
                if (!now.ContainsKey(kv.Key)) exited.Add(kv);
            s_Contacts = now;

            foreach (ColliderPair pair in entered)
            {
                if (now[pair])
                {
                    Send(pair.a, "OnTriggerEnter", pair.b);
                    Send(pair.b, "OnTriggerEnter", pair.a);
                }
                else
                {
                    Send(pair.a, "OnCollisionEnter", MakeCollision(pair.a, pair.shapeA, pair.b, pair.shapeB));
                    Send(pair.b, "OnCollisionEnter", MakeCollision(pair.b, pair.shapeB, pair.a, pair.shapeA));
                }
            }
            foreach (ColliderPair pair in stayed)
            {
                if (!now[pair]) continue;
                Send(pair.a, "OnTriggerStay", pair.b);
                Send(pair.b, "OnTriggerStay", pair.a);
            }
            foreach (KeyValuePair<ColliderPair, bool> kv in exited)
            {
                if (!kv.Value) continue;
                Send(kv.Key.a, "OnTriggerExit", kv.Key.b);
                Send(kv.Key.b, "OnTriggerExit", kv.Key.a);
            }

            for (int i = 0; i < live.Count; i++)
            {
                live[i].m_LastStep = s_Step;
                live[i].m_LastCenter = shapes[i].center;
            }
        }

        /// <summary>The collision as the owner of self sees it: the other collider, and one contact on the other's surface with its outward normal.</summary>
        static Collision MakeCollision(Collider self, PhysicsShape selfShape, Collider other, PhysicsShape otherShape)
        {
            Vector3 from = selfShape.center;
            // a centre already inside the other: look from where it was at the last step
            if (otherShape.Contains(from) && self.m_LastStep == s_Step - 1 && !otherShape.Contains(self.m_LastCenter))
                from = self.m_LastCenter;
            ContactPoint contact = new ContactPoint();
            otherShape.SurfaceFrom(from, out contact.m_Point, out contact.m_Normal);
            Collision collision = new Collision();
            collision.m_Collider = other;
            collision.m_Contacts = new ContactPoint[] { contact };
            return collision;
        }

        /// <summary>Calls the message on every enabled behaviour of the collider's object, if it is still there and active.</summary>
        static void Send(Collider target, string message, object argument)
        {
            if (target.m_Destroyed || target.m_GameObject == null || !target.m_GameObject.activeInHierarchy) return;
            foreach (MonoBehaviour mb in target.m_GameObject.GetComponents<MonoBehaviour>())
            {
                if (!mb.isActiveAndEnabled || Messages.Get(mb.GetType(), message) == null) continue;
                PlayerLoopRunner.CallByName(mb, message, argument);
            }
        }

        struct ColliderPair
        {
            public readonly Collider a;
            public readonly Collider b;
            public readonly PhysicsShape shapeA;
            public readonly PhysicsShape shapeB;

            public ColliderPair(Collider a, Collider b, PhysicsShape shapeA, PhysicsShape shapeB)
            {
                this.a = a;
                this.b = b;
                this.shapeA = shapeA;
                this.shapeB = shapeB;
            }
        }

        // pairs match by the two colliders themselves, in either order (a destroyed collider stays itself)
        class ColliderPairComparer : IEqualityComparer<ColliderPair>
        {
            public bool Equals(ColliderPair x, ColliderPair y)
            {
                return (ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b)) || (ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a));
            }

            public int GetHashCode(ColliderPair p)
            {
                return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b);
            }
        }
    }
}
