// Stand-in for the Unity engine (not Unity's API): what Object.Instantiate does: copies a hierarchy, its components
// and their serialized fields, pointing references inside the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_StandIn = typeof(Object).Assembly;
        static readonly object Skip = new object();

        class RefComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        public static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo == null)
            {
                // A non-GameObject object is copied member by member, so its lists, arrays and
                // other reference fields stay shared with the original; Unity copies such an
                // object through serialization, which gives the copy its own.
                Object copy = original is Material ? new Material((Material)original) : (Object)CloneShallow(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefComparer());
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            PlayerLoopRunner.SuspendAwake();
            try
            {
                root = CopyHierarchy(srcGo, map, pairs);
                root.m_Name = srcGo.m_Name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);

                Transform t = root.m_Transform;
                Transform st = srcGo.m_Transform;
                if (parent != null)
                {
                    t.m_Parent = parent;
                    parent.m_Children.Add(t);
                }
                else if (!setPose)
                {
                    t.m_LocalPosition = st.position;
                    t.m_LocalRotation = st.rotation;
                }
                if (setPose)
                {
                    t.position = position;
                    t.rotation = rotation;
                }
                PlayerLoopRunner.RefreshHierarchy(root);
            }
            finally
            {
                PlayerLoopRunner.ResumeAwake();
            }
            if (srcComp != null) return map[srcComp];
            return root;
        }

        static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = src.m_Transform is RectTransform ? new GameObject(src.m_Name, typeof(RectTransform)) : new GameObject(src.m_Name);
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.tag = src.tag;
            g.layer = src.layer;
            map[src] = g;
            Transform st = src.m_Transform, t = g.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            RectTransform sr = st as RectTransform;
            if (sr != null)
            {
                RectTransform r = (RectTransform)t;
                r.m_AnchorMin = sr.m_AnchorMin;
                r.m_AnchorMax = sr.m_AnchorMax;
                r.m_SizeDelta = sr.m_SizeDelta;
                r.m_Pivot = sr.m_Pivot;
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = PlayerLoopRunner.CreateComponent(g, c.GetType());
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cg = CopyHierarchy(child.m_GameObject, map, pairs);
                cg.m_Transform.m_Parent = t;
                t.m_Children.Add(cg.m_Transform);
            }
            return g;
        }

        static object CloneShallow(Object o)
        {
            MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            Object copy = (Object)mc.Invoke(o, null);
            copy.NewInstanceID();
            return copy;
        }

        /// <summary>Copies the fields Unity would serialize: a script's public and [SerializeField] ones, every field of a stand-in's type.</summary>
        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool standIn = t.Assembly == s_StandIn;
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral || f.IsInitOnly || f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!standIn && !f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
                    object v = CopyValue(f.GetValue(src), f.FieldType, map, depth, standIn);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth, bool standIn)
        {
            // Null stays null for every field type here; Unity's serializer turns a null string,
            // array, list or [Serializable] class field into an empty or new one.
            if (value == null) return null;
            Object uo = value as Object;
            if (uo != null)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
            if (typeof(Delegate).IsAssignableFrom(type)) return Skip;
            if (type.IsValueType) return value;
            if (depth > 7) return Skip;
            if (type.IsArray)
            {
                Array a = (Array)value;
                if (a.Rank != 1) return Skip;
                Type et = type.GetElementType();
                if (typeof(Delegate).IsAssignableFrom(et)) return Skip;
                Array copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object v = CopyValue(a.GetValue(i), et, map, depth + 1, standIn);
                    if (v == Skip) return Skip;
                    copy.SetValue(v, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                if (typeof(Delegate).IsAssignableFrom(et)) return Skip;
                IList src = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in src)
                {
                    object v = CopyValue(item, et, map, depth + 1, standIn);
                    if (v == Skip) return Skip;
                    copy.Add(v);
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map, depth + 1);
                return copy;
            }
            return Skip;
        }
    }
}
