// Stand-in for the Unity engine: a collider's world shape, an axis-aligned box or a vertical capsule (a sphere is a capsule of no length).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's colliders, which turn with their object, a box here always stays axis-aligned
    /// and a capsule's axis always runs along world y, so no rotation can be expressed.
    /// </summary>
    internal struct PhysicsShape
    {
        public bool isBox;
        // box
        public Vector3 min;
        public Vector3 max;
        // capsule: the axis runs from (x, y0, z) to (x, y1, z)
        public float x;
        public float z;
        public float y0;
        public float y1;
        public float radius;

        public static PhysicsShape Box(Vector3 center, Vector3 extents)
        {
            PhysicsShape s = new PhysicsShape();
            s.isBox = true;
            s.min = center - extents;
            s.max = center + extents;
            return s;
        }

        public static PhysicsShape Capsule(Vector3 center, float halfAxis, float radius)
        {
            PhysicsShape s = new PhysicsShape();
            s.x = center.x;
            s.z = center.z;
            s.y0 = center.y - halfAxis;
            s.y1 = center.y + halfAxis;
            s.radius = radius;
            return s;
        }

        public Vector3 center
        {
            get { return isBox ? (min + max) * 0.5f : new Vector3(x, (y0 + y1) * 0.5f, z); }
        }

        public Bounds bounds
        {
            get
            {
                if (isBox) return new Bounds((min + max) * 0.5f, max - min);
                return new Bounds(center, new Vector3(radius * 2f, y1 - y0 + radius * 2f, radius * 2f));
            }
        }

        public bool Overlaps(PhysicsShape o)
        {
            if (isBox && o.isBox)
            {
                return min.x < o.max.x && o.min.x < max.x
                    && min.y < o.max.y && o.min.y < max.y
                    && min.z < o.max.z && o.min.z < max.z;
            }
            if (isBox) return o.Overlaps(this);
            if (o.isBox)
            {
                float dx = x - Mathf.Clamp(x, o.min.x, o.max.x);
                float dz = z - Mathf.Clamp(z, o.min.z, o.max.z);
                float dy = Math.Max(0f, Math.Max(o.min.y - y1, y0 - o.max.y));
                return dx * dx + dy * dy + dz * dz < radius * radius;
            }
            float ex = x - o.x;
            float ez = z - o.z;
            float ey = Math.Max(0f, Math.Max(o.y0 - y1, y0 - o.y1));
            float r = radius + o.radius;
            return ex * ex + ey * ey + ez * ez < r * r;
        }

        public bool Contains(Vector3 p)
        {
            if (isBox)
            {
                return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
            }
            return (p - AxisPoint(p)).sqrMagnitude < radius * radius;
        }

        Vector3 AxisPoint(Vector3 p)
        {
            return new Vector3(x, Mathf.Clamp(p.y, y0, y1), z);
        }

        /// <summary>The point of the shape nearest to p (p itself when inside).</summary>
        public Vector3 ClosestPoint(Vector3 p)
        {
            if (isBox)
            {
                return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
            }
            Vector3 q = AxisPoint(p);
            Vector3 v = p - q;
            float m = v.magnitude;
            if (m <= radius) return p;
            return q + v * (radius / m);
        }

        /// <summary>Where the surface is seen from p: the nearest surface point and the outward normal there.</summary>
        public void SurfaceFrom(Vector3 p, out Vector3 point, out Vector3 normal)
        {
            if (!Contains(p))
            {
                point = ClosestPoint(p);
                normal = (p - point).normalized;
                if (normal == Vector3.zero) normal = isBox ? BoxFaceNormal(p) : RadialNormal(p);
                return;
            }
            if (isBox)
            {
                // inside: out through the nearest face
                normal = BoxFaceNormal(p);
                point = p;
                if (normal.x < 0f) point.x = min.x; else if (normal.x > 0f) point.x = max.x;
                if (normal.y < 0f) point.y = min.y; else if (normal.y > 0f) point.y = max.y;
                if (normal.z < 0f) point.z = min.z; else if (normal.z > 0f) point.z = max.z;
                return;
            }
            normal = RadialNormal(p);
            point = AxisPoint(p) + normal * radius;
        }

        Vector3 BoxFaceNormal(Vector3 p)
        {
            float best = p.x - min.x;
            Vector3 n = Vector3.left;
            if (max.x - p.x < best) { best = max.x - p.x; n = Vector3.right; }
            if (p.y - min.y < best) { best = p.y - min.y; n = Vector3.down; }
            if (max.y - p.y < best) { best = max.y - p.y; n = Vector3.up; }
            if (p.z - min.z < best) { best = p.z - min.z; n = Vector3.back; }
            if (max.z - p.z < best) { n = Vector3.forward; }
            return n;
        }

        Vector3 RadialNormal(Vector3 p)
        {
            Vector3 v = p - AxisPoint(p);
            if (v.sqrMagnitude < 1e-10f) return p.y >= y1 ? Vector3.up : Vector3.forward;
            return v.normalized;
        }

        /// <summary>The first entry of the ray (direction normalized) into the shape; a ray starting inside does not hit it.</summary>
        public bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (Contains(origin)) return false;
            if (isBox) return RaycastBox(origin, dir, out distance, out normal);

            float best = float.PositiveInfinity;
            // the side of the cylinder
            float dx = origin.x - x, dz = origin.z - z;
            float a = dir.x * dir.x + dir.z * dir.z;
            if (a > 1e-12f)
            {
                float b = 2f * (dx * dir.x + dz * dir.z);
                float c = dx * dx + dz * dz - radius * radius;
                float disc = b * b - 4f * a * c;
                if (disc >= 0f)
                {
                    float t = (-b - (float)Math.Sqrt(disc)) / (2f * a);
                    float y = origin.y + dir.y * t;
                    if (t >= 0f && y >= y0 && y <= y1)
                    {
                        best = t;
                        normal = new Vector3(dx + dir.x * t, 0f, dz + dir.z * t).normalized;
                    }
                }
            }
            // the two end caps
            for (int i = 0; i < 2; i++)
            {
                Vector3 c0 = new Vector3(x, i == 0 ? y0 : y1, z);
                Vector3 m = origin - c0;
                float b = Vector3.Dot(m, dir);
                float c = m.sqrMagnitude - radius * radius;
                float disc = b * b - c;
                if (disc < 0f) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t >= 0f && t < best)
                {
                    best = t;
                    normal = (origin + dir * t - c0).normalized;
                }
            }
            if (float.IsPositiveInfinity(best)) return false;
            distance = best;
            return true;
        }

        bool RaycastBox(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis], d = dir[axis], lo = min[axis], hi = max[axis];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = Vector3.zero;
                    normal[axis] = sign;
                }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax || tmax < 0f) return false;
            }
            if (tmin < 0f) return false;
            distance = tmin;
            return true;
        }
    }
}
