// Stand-in for the Unity engine: renderers, materials, textures, sprites, fonts, lights, projectors, cameras.
// They keep the values set on them and draw nothing; the camera does plain projection math.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material m_SharedMaterial;
        [NonSerialized] bool m_Instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; }

        /// <summary>As in Unity: the first use gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!m_Instanced)
                {
                    m_SharedMaterial = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material((Shader)null);
                    m_SharedMaterial.name = name + " (Instance)";
                    m_Instanced = true;
                }
                return m_SharedMaterial;
            }
            set { m_SharedMaterial = value; m_Instanced = true; }
        }

        public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; m_Instanced = false; } }

        public Material[] materials { get { return new Material[] { material }; } set { if (value != null && value.Length > 0) material = value[0]; } }

        public Material[] sharedMaterials { get { return new Material[] { m_SharedMaterial }; } set { if (value != null && value.Length > 0) sharedMaterial = value[0]; } }

        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        Color m_Color = Color.white;
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; }
        public void Clear() { }
    }

    public sealed class LineRenderer : Renderer
    {
        public int positionCount { get; set; }
        public void SetPosition(int index, Vector3 position) { }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader;
            foreach (KeyValuePair<string, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetInt(string name, int value) { m_Props[name] = (float)value; }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }

        public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public Color GetColor(string name) { object v; return m_Props.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
        public Vector4 GetVector(string name) { object v; return m_Props.TryGetValue(name, out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }
        public Texture GetTexture(string name) { object v; return m_Props.TryGetValue(name, out v) ? v as Texture : null; }
        public bool HasProperty(string name) { return m_Props.ContainsKey(name); }
    }

    public class Texture : Object
    {
        protected Texture() { }
        public virtual int width { get { return 64; } set { } }
        public virtual int height { get { return 64; } set { } }
    }

    public sealed class Texture2D : Texture
    {
        int m_Width = 64, m_Height = 64;
        Texture2D() { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public override int width { get { return m_Width; } set { } }
        public override int height { get { return m_Height; } set { } }
        public void Apply() { }
        public bool LoadImage(byte[] data) { return true; }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); } }
        public Rect rect { get { return new Rect(0f, 0f, 100f, 100f); } }
        public Texture2D texture { get { return null; } }
        public float pixelsPerUnit { get { return 100f; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture != null ? texture.name : "Sprite" }; }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; }
        public float intensity { get; set; }
        public float range { get; set; }
        public LightType type { get; set; }
    }

    public sealed class Projector : Behaviour
    {
        public Material material { get; set; }
        public float orthographicSize { get; set; }
        public bool orthographic { get; set; }
        public int ignoreLayers { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        float m_FieldOfView = 60f;
        float m_OrthographicSize = 5f;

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

        public static Camera current { get { return main; } }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in PlayerLoopRunner.FindLive(typeof(Camera), false)) if (((Camera)o).enabled) list.Add((Camera)o);
                return list.ToArray();
            }
        }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; }
        public float farClipPlane { get; set; }
        public int cullingMask { get; set; }
        public float depth { get; set; }
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public Rect rect { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        Camera()
        {
            nearClipPlane = 0.3f;
            farClipPlane = 1000f;
            cullingMask = -1;
            rect = new Rect(0f, 0f, 1f, 1f);
        }

        /// <summary>World point to viewport (0..1 across the screen, z the distance along the view).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x, y;
            if (orthographic)
            {
                x = local.x / (m_OrthographicSize * aspect);
                y = local.y / m_OrthographicSize;
            }
            else
            {
                float f = 1f / (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad * 0.5f);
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

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float x = position.x * 2f - 1f, y = position.y * 2f - 1f;
            Vector3 local;
            if (orthographic) local = new Vector3(x * m_OrthographicSize * aspect, y * m_OrthographicSize, position.z);
            else
            {
                float t = (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad * 0.5f);
                local = new Vector3(x * t * aspect * position.z, y * t * position.z, position.z);
            }
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, 0f));
                return new Ray(start, transform.forward);
            }
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }

        /// <summary>A ray from the camera through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0f));
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen point to the rect's local point, for an overlay canvas (no camera) or a camera.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            if (cam == null)
            {
                // overlay canvas: the root sits at the screen's centre
                world -= new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
                Vector3 l = rect.InverseTransformPoint(rect.root.TransformPoint(world));
                localPoint = new Vector2(l.x, l.y);
                return true;
            }
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector2 local;
            ScreenPointToLocalPointInRectangle(rect, screenPoint, null, out local);
            return rect.rect.Contains(local);
        }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.white;
            if (string.IsNullOrEmpty(htmlString)) return false;
            string s = htmlString.TrimStart('#');
            uint v;
            if ((s.Length != 6 && s.Length != 8) || !uint.TryParse(s, System.Globalization.NumberStyles.HexNumber, null, out v)) return false;
            if (s.Length == 6) v = (v << 8) | 0xFF;
            color = new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }

        public static string ToHtmlStringRGB(Color c)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}", (int)(Mathf.Clamp01(c.r) * 255), (int)(Mathf.Clamp01(c.g) * 255), (int)(Mathf.Clamp01(c.b) * 255));
        }
    }
}
