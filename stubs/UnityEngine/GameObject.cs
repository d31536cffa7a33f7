// Stand-in for the Unity engine: GameObject (components, active flags, tags, layers, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_Kept;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            m_Name = name;
            bool rect = false;
            foreach (Type t in components) if (t == typeof(RectTransform)) rect = true;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_IsAsset = PlayerLoopRunner.s_CreatingAssets > 0;
            PlayerLoopRunner.RegisterGameObject(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_Transform; } }

        /// <summary>
        /// Any int is stored here; Unity accepts only a layer from 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored and null becomes "Untagged"; Unity throws when the tag is not
            // defined in the project's tag list.
            set { m_Tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// Plain string comparison here; Unity also reports an error when the tag is not defined in
        /// the project.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        /// <summary>Active, every parent active, in a scene (a prefab asset is not).</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                Transform t = m_Transform;
                while (true)
                {
                    GameObject g = t.m_GameObject;
                    if (!g.m_ActiveSelf) return false;
                    if (t.m_Parent == null) return !g.m_IsAsset;
                    t = t.m_Parent;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            PlayerLoopRunner.RefreshHierarchy(this);
        }

        // ---- components

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            return PlayerLoopRunner.AddComponent(this, componentType);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components) if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(m_Transform, type, includeInactive, list);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(m_Transform, typeof(T), includeInactive, list);
            T[] result = new T[list.Count];
            for (int i = 0; i < list.Count; i++) result[i] = (T)(object)list[i];
            return result;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(m_Transform, type, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren(Transform t, Type type, bool includeInactive, List<Component> list)
        {
            GameObject g = t.m_GameObject;
            if (g.m_Destroyed) return;
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform child in t.m_Children) CollectInChildren(child, type, includeInactive, list);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- find

        /// <summary>An active object by name, or by path of names ("Canvas/Panel/Close"; a leading '/' means from a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            foreach (GameObject g in PlayerLoopRunner.LiveGameObjectsInOrder())
            {
                if (g.m_Name != last || !g.activeInHierarchy) continue;
                Transform t = g.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.m_GameObject.m_Name != parts[i]) { ok = false; break; }
                }
                if (ok && fromRoot && t.m_Parent != null) ok = false;
                if (ok) return g;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just finds nothing here, giving null; Unity throws for
            // such a tag.
            foreach (GameObject g in PlayerLoopRunner.LiveGameObjectsInOrder())
                if (g.m_Tag == tag && g.activeInHierarchy) return g;
            return null;
        }
    }
}
