// Stand-in for the Unity engine: renderers, materials, textures, sprites, fonts, projectors, cameras.
// They keep the values set on them and draw nothing; the camera does plain projection math.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material m_Material;
        [NonSerialized] bool m_Instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }

        /// <summary>As in Unity: the first use gives this renderer its own copy of the material it shares with its copies.</summary>
        public Material material
        {
            get
            {
                if (!m_Instanced)
                {
                    m_Material = m_Material != null ? new Material(m_Material) : new Material();
                    // The copy is named after this renderer's object plus " (Instance)", where
                    // Unity names it after the source material.
                    m_Material.name = name + " (Instance)";
                    m_Instanced = true;
                }
                return m_Material;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing in this stub, where Unity removes every point of the trail.
        /// </summary>
        public void Clear() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        internal Material() { }

        public Material(Material source)
        {
            foreach (KeyValuePair<string, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }

        public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) && v is float ? (float)v : 0f; }

        Color GetColor(string name) { object v; return m_Props.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
    }

    public class Texture : Object
    {
        protected Texture() { }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        /// <summary>A unit square about the sprite's pivot.</summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); } }

        /// <summary>100 by 100 pixels, as a placeholder sprite has no texture.</summary>
        public Rect rect { get { return new Rect(0f, 0f, 100f, 100f); } }
    }

    public sealed class Font : Object
    {
        Font() { }
    }

    public sealed class Projector : Behaviour
    {
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Fixed in this stub; in Unity a camera's fieldOfView and orthographicSize can be set,
        /// with 60 and 5 as their defaults.
        /// </summary>
        const float FieldOfView = 60f;
        const float OrthographicSize = 5f;

        Camera() { }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in PlayerLoopRunner.FindLive(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public bool orthographic { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>World point to viewport (0..1 across the screen, z the distance along the view).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x, y;
            if (orthographic)
            {
                x = local.x / (OrthographicSize * aspect);
                y = local.y / OrthographicSize;
            }
            else
            {
                float f = 1f / (float)Math.Tan(FieldOfView * Mathf.Deg2Rad * 0.5f);
                float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
                x = local.x * f / aspect / z;
                y = local.y * f / z;
            }
            return new Vector3((x + 1f) * 0.5f, (y + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        /// <summary>Viewport point at distance z along the view to world.</summary>
        Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float x = position.x * 2f - 1f, y = position.y * 2f - 1f;
            Vector3 local;
            if (orthographic) local = new Vector3(x * OrthographicSize * aspect, y * OrthographicSize, position.z);
            else
            {
                float t = (float)Math.Tan(FieldOfView * Mathf.Deg2Rad * 0.5f);
                local = new Vector3(x * t * aspect * position.z, y * t * position.z, position.z);
            }
            return transform.position + transform.rotation * local;
        }

        internal Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        /// <summary>A ray from the camera through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = new Vector3(position.x / pixelWidth, position.y / pixelHeight, 1f);
            if (orthographic)
            {
                viewport.z = 0f;
                return new Ray(ViewportToWorldPoint(viewport), transform.forward);
            }
            // The ray starts at the camera's position, where Unity starts it on the near clip
            // plane.
            return new Ray(transform.position, ViewportToWorldPoint(viewport) - transform.position);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen point to the rect's local point, for an overlay canvas (no camera: the root spans the screen about its centre) or a camera.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world;
            if (cam == null)
            {
                Vector3 inRoot = new Vector3(screenPoint.x - Screen.width * 0.5f, screenPoint.y - Screen.height * 0.5f, 0f);
                world = rect.root.TransformPoint(inRoot);
            }
            else world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            // With a camera, the world point is taken at depth 0, not where the screen ray meets
            // the rect's plane as in Unity.
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            // Always true in this stub; Unity returns false when the ray does not meet the rect's
            // plane.
            return true;
        }
    }
}
