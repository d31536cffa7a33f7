// The start: what the scene and prefab tables use to make objects: scripts named by their type's full name and
// resolved from the loaded assemblies, child objects by path, and the filling of serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class Build
    {
        /// <summary>
        /// Cache of FindType results by the name as asked; misses are stored as null too, so each
        /// unknown name is searched and reported only once.
        /// </summary>
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        /// <summary>
        /// Names already reported on stderr. FindType and Add share it, so a name that is missing
        /// and a name that is not a component each print at most one line.
        /// </summary>
        static readonly HashSet<string> s_Reported = new HashSet<string>();
        /// <summary>
        /// Lengths registered by Length, keyed "Type.field" or "Type.field[]". They override the
        /// length of an existing array and are the target size for growing a list.
        /// </summary>
        static readonly Dictionary<string, int> s_Lengths = new Dictionary<string, int>();
        /// <summary>
        /// Components added by Add or Make that have not had their fields filled yet. FillFields
        /// drains this list.
        /// </summary>
        static readonly List<Component> s_Made = new List<Component>();

        /// <summary>
        /// Keys ("Type.field") of fields that Make builds as a free-standing object instead of a
        /// child of the script's object.
        /// </summary>
        static readonly HashSet<string> s_PrefabFields = new HashSet<string>();
        /// <summary>
        /// Maps "Script.field" to a path prefix, so the field's blank object is made at
        /// prefix/field under the owner.
        /// </summary>
        static readonly Dictionary<string, string> s_Inside = new Dictionary<string, string>();

        /// <summary>Serialized fields of the script whose blank objects go inside the object at this path under the script's object: the panel or view that the code shows and hides with them.</summary>
        public static void Inside(string script, string path, params string[] fields) { foreach (string f in fields) s_Inside[script + "." + f] = path; }

        /// <summary>A CanvasGroup on the object, hidden until the code shows it, as the Inspector left it.</summary>
        public static CanvasGroup Hidden(GameObject g)
        {
            CanvasGroup group = g.GetComponent<CanvasGroup>() ?? g.AddComponent<CanvasGroup>();
            group.alpha = 0f;
            group.interactable = false;
            group.blocksRaycasts = false;
            return group;
        }

        /// <summary>A serialized field, "Type.field", that holds a prefab the code instantiates: filled with an asset, out of the scene.</summary>
        public static void PrefabField(string typeAndField) { s_PrefabFields.Add(typeAndField); }

        /// <summary>Array and list lengths for serialized fields, by "Type.field" (the number of entries the code indexes).</summary>
        public static void Length(string typeAndField, int n) { s_Lengths[typeAndField] = n; }

        /// <summary>A type by full name from the game or the stand-ins; null (and a line on stderr, once) when it is not in the build.</summary>
        public static Type FindType(string name)
        {
            // t starts as null when the cache misses, so the search loops start clean.
            Type t;
            if (s_Types.TryGetValue(name, out t)) return t;
            // Tries the name as given, then under three engine namespaces. For example, "Image" is
            // tried as "Image", "UnityEngine.Image", "UnityEngine.UI.Image", then
            // "UnityEngine.EventSystems.Image". Each candidate is tried in every assembly before
            // moving to the next candidate.
            foreach (string candidate in new string[] { name, "UnityEngine." + name, "UnityEngine.UI." + name, "UnityEngine.EventSystems." + name })
            {
                foreach (Assembly a in Assemblies())
                {
                    t = a.GetType(candidate, false);
                    if (t != null) break;
                }
                if (t != null) break;
            }
            s_Types[name] = t;
            if (t == null && s_Reported.Add(name)) Console.Error.WriteLine("host: skipped script " + name + " (not in the build yet)");
            return t;
        }

        /// <summary>
        /// Yields the assembly that defines GameObject, then the assembly named "Game" if it loads.
        /// A failed load is swallowed, so only the engine assembly is searched. The load is retried
        /// each time the sequence is enumerated.
        /// </summary>
        static IEnumerable<Assembly> Assemblies()
        {
            yield return typeof(GameObject).Assembly;
            Assembly game = null;
            try { game = Assembly.Load("Game"); } catch (Exception) { }
            if (game != null) yield return game;
        }

        /// <summary>A root object with these components (full type names).</summary>
        public static GameObject Root(string name, params string[] components)
        {
            GameObject g = new GameObject(name);
            Add(g, components);
            return g;
        }

        /// <summary>A root object under which UI goes (RectTransform).</summary>
        public static GameObject UiRoot(string name, params string[] components)
        {
            GameObject g = new GameObject(name, typeof(RectTransform));
            Add(g, components);
            return g;
        }

        /// <summary>The object at this path of child names under parent, made when missing (UI parents give UI children); adds the components.</summary>
        public static GameObject Child(GameObject parent, string path, params string[] components)
        {
            // Walks one path segment at a time from parent and creates each missing segment. For
            // "Background/Checkmark", it finds or makes Background, then finds or makes Checkmark
            // under it.
            Transform t = parent.transform;
            foreach (string part in path.Split('/'))
            {
                // Skips empty segments, so a leading, trailing or doubled '/' adds no nameless
                // objects.
                if (part.Length == 0) continue;
                Transform next = t.Find(part);
                if (next == null)
                {
                    // A child of a RectTransform gets a RectTransform too, so objects under a UI
                    // root stay UI objects.
                    GameObject c = t is RectTransform ? new GameObject(part, typeof(RectTransform)) : new GameObject(part);
                    // Passing false keeps the new child's local position, rotation and scale at
                    // their defaults instead of keeping its world pose.
                    c.transform.SetParent(t, false);
                    next = c.transform;
                }
                t = next;
            }
            Add(t.gameObject, components);
            return t.gameObject;
        }

        /// <summary>Adds the named components that the object lacks.</summary>
        public static void Add(GameObject g, params string[] components)
        {
            foreach (string n in components)
            {
                // Unknown names are skipped here; FindType has already reported them.
                Type t = FindType(n);
                if (t == null) continue;
                if (!typeof(Component).IsAssignableFrom(t))
                {
                    if (s_Reported.Add(n)) Console.Error.WriteLine("host: skipped " + n + " (not a component in the build)");
                    continue;
                }
                if (t == typeof(RectTransform)) { g.AddComponent<RectTransform>(); continue; }
                // A component of that type that is already present is kept, so repeated calls with
                // the same names add nothing twice.
                if (g.GetComponent(t) != null) continue;
                Component c = g.AddComponent(t);
                // Queues the new component so that the next FillFields fills its serialized
                // fields.
                if (c != null) s_Made.Add(c);
            }
        }

        /// <summary>Fills the serialized fields of every script made since the last call (before their Awake).</summary>
        public static void FillFields()
        {
            int guard = 0;
            while (s_Made.Count > 0 && guard++ < 4)
            {
                // Works on a snapshot and clears first, so components queued during this pass wait
                // for the next pass instead of changing the list being read.
                Component[] made = s_Made.ToArray();
                s_Made.Clear();
                foreach (Component c in made)
                    if (c != null && c.GetType().Assembly != typeof(GameObject).Assembly) FillObject(c, c.GetType(), c.gameObject, "", 0);
            }
            s_Made.Clear();
        }

        /// <summary>
        /// DeclaredOnly returns just the fields of one class level. FillObject and the field
        /// searches in Each and Set therefore walk BaseType themselves, which also reaches private
        /// fields of base classes.
        /// </summary>
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static void FillObject(object target, Type type, GameObject owner, string prefix, int depth)
        {
            // Walks from the script's own class up through its bases. It stops at object,
            // MonoBehaviour, or any class from the engine assembly, so engine internals are never
            // filled.
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    // Skips constants, readonly fields and fields marked NonSerialized.
                    if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    // Non-public fields count only when they carry SerializeField, the same rule
                    // the Inspector uses.
                    if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
                    object v = f.GetValue(target);
                    // The object name is the field name plus the nesting prefix, for example
                    // "settings_icon" for a nested field. The lookup key uses the declaring
                    // class's short name, for example "GameOverUIController.revive".
                    object filled = Fill(v, f.FieldType, owner, prefix + f.Name, t.Name + "." + f.Name, depth);
                    // The field is written back only when Fill produced a different object, so
                    // fields that were already set are left as they are.
                    if (!ReferenceEquals(filled, v)) f.SetValue(target, filled);
                }
            }
        }

        static object Fill(object v, Type type, GameObject owner, string name, string key, int depth)
        {
            // A null string becomes empty, so code reading the field never sees null.
            if (type == typeof(string)) return v ?? "";
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                // The UnityEngine.Object bool check is false for a destroyed object. A reference
                // is kept only while it is alive; otherwise a new one is made.
                if (v != null && (UnityEngine.Object)v) return v;
                string at;
                // With Inside("GameOverUIController", "revive", "Heart"), the field Heart is made
                // at "revive/Heart" instead of "Heart".
                return Make(type, owner, s_Inside.TryGetValue(key, out at) ? at + "/" + name : name, s_PrefabFields.Contains(key));
            }
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array a = v as Array;
                int n;
                // An existing non-empty array keeps its length unless a Length is registered. A
                // registered Length always wins, and otherwise the length is 0. For example, an
                // existing length of 5 with Length 3 gives a new array of 3 that keeps the first
                // three entries.
                if (a != null && a.Length > 0 && !s_Lengths.ContainsKey(key)) n = a.Length;
                else if (!s_Lengths.TryGetValue(key, out n)) n = 0;
                Array result = Array.CreateInstance(et, n);
                for (int i = 0; i < n; i++)
                {
                    object old = a != null && i < a.Length ? a.GetValue(i) : null;
                    // Elements are named after the field plus their index, for example "slots0"
                    // and "slots1".
                    result.SetValue(FillElement(old, et, owner, name + i, key, depth), i);
                }
                return result;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                // An existing list is reused and only grown to the registered length; it is never
                // shrunk. With no Length registered, the list is returned unchanged.
                IList list = (IList)v ?? (IList)Activator.CreateInstance(type);
                int n;
                if (s_Lengths.TryGetValue(key, out n))
                    for (int i = list.Count; i < n; i++) list.Add(FillElement(null, et, owner, name + i, key, depth));
                return list;
            }
            // Nested serializable classes are created and filled down to depth 3. Generics,
            // delegates, engine and core-library types are left out, as are classes without a
            // parameterless constructor.
            if (depth < 3 && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && !typeof(Delegate).IsAssignableFrom(type)
                && type.Assembly != typeof(GameObject).Assembly && type.Assembly != typeof(object).Assembly
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object obj = v ?? Activator.CreateInstance(type, true);
                // The trailing underscore makes the nested fields' objects named "outer_inner".
                FillObject(obj, type, owner, name + "_", depth + 1);
                return obj;
            }
            return v;
        }

        static object FillElement(object old, Type et, GameObject owner, string name, string key, int depth)
        {
            // Engine-object elements use the field's own key, so PrefabField and Inside settings
            // for the field apply to every element.
            if (typeof(UnityEngine.Object).IsAssignableFrom(et)) return Fill(old, et, owner, name, key, depth);
            if (et == typeof(string)) return old ?? "";
            // A null value-type element becomes the type's default instance.
            if (et.IsValueType) return old ?? Activator.CreateInstance(et);
            // Other element types look up their own lengths under "Type.field[]", which keeps them
            // apart from the outer field's length.
            return Fill(old, et, owner, name, key + "[]", depth);
        }

        /// <summary>The children Unity's "Create > UI" menu gives a control, which code reaches by index or path.</summary>
        static void UiDefaults(Component c)
        {
            // Only reached from Make when it has just added the component. Controls that were
            // already present keep their children as they are.
            GameObject g = c.gameObject;
            switch (c.GetType().FullName)
            {
                case "UnityEngine.UI.Button":
                    Add(g, "UnityEngine.UI.Image");
                    Child(g, "Text", "UnityEngine.UI.Text");
                    break;
                case "UnityEngine.UI.Toggle":
                    Child(g, "Background", "UnityEngine.UI.Image");
                    Child(g, "Background/Checkmark", "UnityEngine.UI.Image");
                    Child(g, "Label", "UnityEngine.UI.Text");
                    break;
                case "UnityEngine.UI.Slider":
                    Child(g, "Background", "UnityEngine.UI.Image");
                    Child(g, "Fill Area/Fill", "UnityEngine.UI.Image");
                    Child(g, "Handle Slide Area/Handle", "UnityEngine.UI.Image");
                    break;
                case "UnityEngine.UI.ScrollRect":
                    Add(g, "UnityEngine.UI.Image");
                    Child(g, "Viewport", "UnityEngine.UI.Image");
                    Child(g, "Viewport/Content", "UnityEngine.RectTransform");
                    break;
                case "UnityEngine.UI.InputField":
                    Add(g, "UnityEngine.UI.Image");
                    Child(g, "Placeholder", "UnityEngine.UI.Text");
                    Child(g, "Text", "UnityEngine.UI.Text");
                    break;
            }
        }

        /// <summary>Runs f on each object that a filled array or list field of the script holds (GameObjects or components).</summary>
        public static void Each(GameObject g, string script, string field, Action<GameObject> f)
        {
            // Does nothing when the script type, the component, the field or an enumerable value
            // is missing.
            Type t = FindType(script);
            if (t == null) return;
            Component c = g.GetComponent(t);
            if (c == null) return;
            FieldInfo fi = null;
            for (Type x = t; x != null && fi == null; x = x.BaseType) fi = x.GetField(field, Flags);
            IEnumerable items = fi != null ? fi.GetValue(c) as IEnumerable : null;
            if (items == null) return;
            foreach (object o in items)
            {
                GameObject go = o as GameObject;
                // Components stand for their GameObjects. Null entries and other element kinds are
                // passed over.
                if (go == null && o is Component) go = ((Component)o).gameObject;
                if (go != null) f(go);
            }
        }

        /// <summary>A blank object for a field: a child named after it carrying the component, or a placeholder asset.</summary>
        static object Make(Type type, GameObject owner, string name, bool prefab)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // Abstract types and the generic base component types cannot be added, so the
                // field stays null.
                if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
                // A prefab field never reuses an existing child. Other fields reuse the object at
                // that name or path under the owner, and otherwise Child makes it.
                Transform existing = prefab ? null : owner.transform.Find(name);
                GameObject child;
                if (existing != null) child = existing.gameObject;
                else if (prefab)
                {
                    // Construction is bracketed by BeginAsset and EndAsset, and the finally block
                    // runs EndAsset even if construction throws. The object is not parented to the
                    // owner.
                    PlayerLoopRunner.BeginAsset();
                    try { child = owner.transform is RectTransform || type == typeof(RectTransform) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name); }
                    finally { PlayerLoopRunner.EndAsset(); }
                }
                else child = Child(owner, name);
                if (type == typeof(GameObject)) return child;
                if (type == typeof(Transform)) return child.transform;
                // A RectTransform field gets its object converted to UI.
                if (type == typeof(RectTransform)) { child.AddComponent<RectTransform>(); return child.transform; }
                Component c = child.GetComponent(type);
                if (c == null)
                {
                    c = child.AddComponent(type);
                    // A newly added component is queued for the next FillFields pass and given the
                    // children its UI control expects.
                    if (c != null) s_Made.Add(c);
                    if (c != null) UiDefaults(c);
                }
                return c;
            }
            if (type.IsAbstract || type == typeof(UnityEngine.Object)) return null;
            // ScriptableObject fields stay null.
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            try
            {
                // Other engine objects are created through a parameterless constructor, including
                // a non-public one, and named after the field. A type without one leaves the field
                // null.
                UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }
    }
}

namespace Host
{
    /// <summary>
    /// Writes single serialized fields by reflection. It is used while building prefabs, after the
    /// objects and components exist.
    /// </summary>
    public static class BuildValues
    {
        /// <summary>Sets a serialized field of the named script on the object (enums by name), as the Inspector would.</summary>
        public static void Set(GameObject g, string script, string field, object value)
        {
            Type t = Build.FindType(script);
            if (t == null) return;
            Component c = g.GetComponent(t);
            if (c == null) return;
            System.Reflection.FieldInfo f = null;
            // Searches the script's class and then its bases, so inherited private fields can be
            // set too.
            for (Type x = t; x != null && f == null; x = x.BaseType)
                f = x.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f == null) { Console.Error.WriteLine("host: " + script + " has no field " + field); return; }
            // A string given for an enum field is parsed as a member name; Enum.Parse throws when
            // the name is not a member of the enum.
            if (f.FieldType.IsEnum && value is string) value = Enum.Parse(f.FieldType, (string)value);
            f.SetValue(c, value);
        }
    }
}
