// Stand-in for the Unity engine (not Unity's API): the player loop that the host drives, frame by frame,
// and the object bookkeeping behind it (messages, Start, coroutines, Invoke, destroys, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoopRunner
    {
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<DestroyEntry> s_Destroys = new List<DestroyEntry>();
        static readonly List<MonoBehaviour> s_PendingAwake = new List<MonoBehaviour>();

        internal static int s_CreatingAssets;
        static int s_SuspendAwake;
        static bool s_InFrame;

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double time;
            public int frame;
        }

        class DestroyEntry
        {
            public Object target;
            public double time;
        }

        // ---- the frame

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            if (s_InFrame) throw new InvalidOperationException("PlayerLoopRunner.Frame called from inside a frame");
            s_InFrame = true;
            try
            {
                Time.BeginFrame();
                EngineLoop.RaiseBeforeUpdate();
                RunStarts();
                // Unity runs FixedUpdate at a fixed timestep, zero or more times a frame; here
                // each started, enabled script gets exactly one FixedUpdate per frame, before
                // Update.
                foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (mb.m_On && mb.m_Started) Send(mb, "FixedUpdate");
                foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (mb.m_On && mb.m_Started) Send(mb, "Update");
                RunCoroutines(false);
                RunInvokes();
                EngineLoop.RaiseAfterUpdate();
                foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (mb.m_On && mb.m_Started) Send(mb, "LateUpdate");
                // Physics.Step hangs on this event, so trigger and collision messages arrive after
                // LateUpdate; Unity sends them in its fixed physics step, after FixedUpdate and
                // before Update.
                EngineLoop.RaiseAfterLateUpdate();
                RunCoroutines(true);
                RunDestroys();
                SceneManager.RunPendingLoads();
                EngineLoop.RaiseEndOfFrame();
                Input.EndFrame();
                Time.EndFrame();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        /// <summary>Destroys every object and clears the loop's state, time, input and assets, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_GameObjects.ToArray())
                if (!g.m_Destroyed && g.m_Transform.m_Parent == null) DestroyNow(g);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_PendingAwake.Clear();
            s_SuspendAwake = 0;
            s_CreatingAssets = 0;
            Time.ResetClock();
            Input.ResetState();
            Resources.ClearCache();
            SceneManager.ResetState();
            Application.ResetState();
            Random.Reseed();
            EngineLoop.RaiseResetting();
        }

        /// <summary>Sends OnApplicationQuit (or another application message) to every live script.</summary>
        public static void SendApplicationMessage(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken) Send(mb, message, arg);
        }

        // ---- registries

        internal static void RegisterGameObject(GameObject g) { s_GameObjects.Add(g); }

        /// <summary>Live objects of scenes (not assets): roots in creation order, each followed by its children.</summary>
        internal static IEnumerable<GameObject> LiveGameObjectsInOrder()
        {
            foreach (GameObject g in s_GameObjects.ToArray())
            {
                if (g.m_Destroyed || g.m_IsAsset || g.m_Transform.m_Parent != null) continue;
                foreach (GameObject d in Descendants(g)) yield return d;
            }
        }

        static IEnumerable<GameObject> Descendants(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.m_Transform.m_Children.ToArray())
                foreach (GameObject d in Descendants(c.m_GameObject)) yield return d;
        }

        /// <summary>Active objects of the given type (GameObjects or components) in the loaded scenes.</summary>
        internal static IEnumerable<Object> FindLive(Type type, bool firstOnly)
        {
            foreach (GameObject g in LiveGameObjectsInOrder())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        /// <summary>Root objects of the loaded scenes (not assets).</summary>
        public static GameObject[] GetRootGameObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject g in s_GameObjects)
                if (!g.m_Destroyed && !g.m_IsAsset && g.m_Transform.m_Parent == null) list.Add(g);
            return list.ToArray();
        }

        // ---- building assets and scenes

        /// <summary>While building a prefab asset: new GameObjects are assets, out of every scene, running no script.</summary>
        public static void BeginAsset() { s_CreatingAssets++; }
        public static void EndAsset() { if (s_CreatingAssets > 0) s_CreatingAssets--; }

        /// <summary>While building a scene or a copy: Awake/OnEnable wait until the matching ResumeAwake.</summary>
        public static void SuspendAwake() { s_SuspendAwake++; }

        public static void ResumeAwake()
        {
            if (s_SuspendAwake > 0) s_SuspendAwake--;
            if (s_SuspendAwake > 0) return;
            while (s_PendingAwake.Count > 0)
            {
                MonoBehaviour[] pending = s_PendingAwake.ToArray();
                s_PendingAwake.Clear();
                foreach (MonoBehaviour mb in pending) Refresh(mb);
            }
        }

        // ---- components and lifecycle

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (g.m_Destroyed) return null;
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(RectTransform))
            {
                if (g.m_Transform is RectTransform) return g.m_Transform;
                ReplaceWithRectTransform(g);
                return g.m_Transform;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return null;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of each RequireComponent is added here; Unity also adds the
                // second and third types the attribute can name.
                if (req.m_Type0 != null && g.GetComponent(req.m_Type0) == null) AddComponent(g, req.m_Type0);
            }
            Component c = CreateComponent(g, type);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Refresh(mb);
            return c;
        }

        /// <summary>Makes the component and attaches it, running no message.</summary>
        internal static Component CreateComponent(GameObject g, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = g;
            g.m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) s_Behaviours.Add(mb);
            return c;
        }

        static void ReplaceWithRectTransform(GameObject g)
        {
            Transform old = g.m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = g;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (Transform c in old.m_Children) { c.m_Parent = rt; rt.m_Children.Add(c); }
            old.m_Children.Clear();
            g.m_Components[g.m_Components.IndexOf(old)] = rt;
            g.m_Transform = rt;
            old.m_Destroyed = true;
        }

        /// <summary>Brings a script in step with its object: Awake when first active, OnEnable/OnDisable as it turns on or off.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_GameObject == null) return;
            bool active = mb.m_GameObject.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                if (s_SuspendAwake > 0)
                {
                    if (!s_PendingAwake.Contains(mb)) s_PendingAwake.Add(mb);
                    return;
                }
                mb.m_Awoken = true;
                Send(mb, "Awake");
                if (mb.m_Destroyed) return;
                active = mb.m_GameObject.activeInHierarchy;
            }
            bool on = active && mb.m_Enabled && mb.m_Awoken;
            if (on && !mb.m_On)
            {
                if (s_SuspendAwake > 0)
                {
                    if (!s_PendingAwake.Contains(mb)) s_PendingAwake.Add(mb);
                    return;
                }
                mb.m_On = true;
                if (!mb.m_Started && !mb.m_StartQueued)
                {
                    mb.m_StartQueued = true;
                    s_StartQueue.Add(mb);
                }
                Send(mb, "OnEnable");
            }
            else if (!on && mb.m_On)
            {
                mb.m_On = false;
                Send(mb, "OnDisable");
            }
            if (!active) StopCoroutinesOf(mb);
        }

        /// <summary>After an object's active state in the hierarchy may have changed: refresh it and its children.</summary>
        internal static void RefreshHierarchy(GameObject g)
        {
            foreach (GameObject d in new List<GameObject>(Descendants(g)))
                foreach (Component c in d.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) Refresh(mb);
                }
        }

        static void RunStarts()
        {
            int guard = 0;
            while (s_StartQueue.Count > 0 && guard++ < 100)
            {
                MonoBehaviour[] queue = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour mb in queue)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started) continue;
                    if (!mb.m_On)
                    {
                        continue; // queued again when it turns on
                    }
                    mb.m_Started = true;
                    MethodInfo m = Messages.Get(mb.GetType(), "Start");
                    if (m == null) continue;
                    object r = Invoke(mb, m, null);
                    IEnumerator e = r as IEnumerator;
                    if (e != null && !mb.m_Destroyed) StartCoroutine(mb, e, null);
                }
            }
        }

        // ---- messages

        internal static void Send(MonoBehaviour mb, string message) { Send(mb, message, null); }

        internal static void Send(MonoBehaviour mb, string message, object arg)
        {
            MethodInfo m = Messages.Get(mb.GetType(), message);
            if (m == null) return;
            Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Report(e);
            }
            return null;
        }

        /// <summary>Prints an exception thrown by a script.</summary>
        public static void Report(Exception e)
        {
            Debug.LogException(e);
        }

        /// <summary>Calls a method by name (SendMessage): true when the script has it.</summary>
        internal static bool CallByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Messages.FindByName(mb.GetType(), name, arg);
            if (m == null) return false;
            Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            return true;
        }

        internal static IEnumerator CallCoroutineByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Messages.FindByName(mb.GetType(), name, arg);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { arg } : null) as IEnumerator;
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(mb, routine, methodName);
            mb.m_Coroutines.Add(c);
            s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void Forget(Coroutine c)
        {
            s_Coroutines.Remove(c);
            if (c.m_Owner != null) c.m_Owner.m_Coroutines.Remove(c);
        }

        static void StopCoroutinesOf(MonoBehaviour mb)
        {
            if (mb.m_Coroutines.Count == 0) return;
            foreach (Coroutine c in mb.m_Coroutines.ToArray()) c.Stop();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy) { c.Stop(); continue; }
                if (c.IsReady(endOfFrame)) c.Step();
            }
        }

        // ---- invoke

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = mb;
            e.method = method;
            e.time = Time.s_Time + Math.Max(0f, delay);
            e.frame = Time.frameCount;
            s_Invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_Invokes.RemoveAll(e => e.owner == (object)mb && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (e.owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.time > Time.s_Time + 1e-6 || e.frame == Time.frameCount) continue;
                s_Invokes.Remove(e);
                if (!CallByName(e.owner, e.method, null))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
        }

        // ---- destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            DestroyEntry e = new DestroyEntry();
            e.target = obj;
            e.time = Time.s_Time + Math.Max(0f, t);
            s_Destroys.Add(e);
        }

        static void RunDestroys()
        {
            foreach (DestroyEntry e in s_Destroys.ToArray())
            {
                if (e.time > Time.s_Time + 1e-6) continue;
                s_Destroys.Remove(e);
                if (!e.target.m_Destroyed) DestroyNow(e.target);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject g = obj as GameObject;
            Component comp = obj as Component;
            if (comp is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (g != null)
            {
                List<GameObject> all = new List<GameObject>(Descendants(g));
                foreach (GameObject d in all)
                    foreach (Component c in d.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_On) { mb.m_On = false; Send(mb, "OnDisable"); }
                    }
                foreach (GameObject d in all)
                    foreach (Component c in d.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_Awoken && !mb.m_Destroyed) Send(mb, "OnDestroy");
                    }
                Transform t = g.m_Transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
                foreach (GameObject d in all)
                {
                    foreach (Component c in d.m_Components) Forget(c);
                    d.m_Destroyed = true;
                    s_GameObjects.Remove(d);
                }
                return;
            }
            if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null && mb.m_On) { mb.m_On = false; Send(mb, "OnDisable"); }
                if (mb != null && mb.m_Awoken) Send(mb, "OnDestroy");
                if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
                Forget(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            StopCoroutinesOf(mb);
            s_Behaviours.Remove(mb);
            s_StartQueue.Remove(mb);
            s_PendingAwake.Remove(mb);
            s_Invokes.RemoveAll(e => e.owner == (object)mb);
        }

        /// <summary>Destroys at once every root of the scenes not kept by DontDestroyOnLoad (a scene load).</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject g in GetRootGameObjects())
                if (!g.m_Kept) DestroyNow(g);
            s_Destroys.RemoveAll(e => e.target.m_Destroyed);
        }
    }

    /// <summary>Finds the message methods of script types by name, private ones and those of base classes too.</summary>
    static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static MethodInfo Get(Type type, string message)
        {
            Dictionary<string, MethodInfo> table;
            if (!s_Cache.TryGetValue(type, out table)) { table = new Dictionary<string, MethodInfo>(); s_Cache[type] = table; }
            MethodInfo m;
            if (table.TryGetValue(message, out m)) return m;
            m = FindByName(type, message, null);
            if (m != null && m.GetParameters().Length > 0 && !message.StartsWith("OnApplication") && !message.StartsWith("OnTrigger") && !message.StartsWith("OnCollision"))
                m = null;
            table[message] = m;
            return m;
        }

        public static MethodInfo FindByName(Type type, string name, object arg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo best = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && best == null) best = m;
                    else if (n == 1 && (arg != null || best == null)) best = m;
                }
                if (best != null) return best;
            }
            return null;
        }
    }
}
