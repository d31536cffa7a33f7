// Stand-in for the Unity engine: Resources (text files and the config asset from a Resources folder beside the
// binaries, prefabs from the host's prefab table, blank placeholders for art and sound).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        /// <summary>Stand-in only: set by the host; builds the prefab asset for a Resources path, or null when it has none.</summary>
        public static Func<string, GameObject> PrefabFactory;

        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = systemTypeInstance.FullName + ":" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
            Object result = LoadUncached(path, systemTypeInstance);
            if (result != null) s_Cache[key] = result;
            return result;
        }

        /// <summary>
        /// The body is empty in this stub, so nothing is freed, while Unity unloads the given asset
        /// from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        internal static void ClearCache()
        {
            foreach (Object o in s_Cache.Values)
            {
                GameObject g = o as GameObject;
                if (g != null && !g.m_Destroyed) PlayerLoopRunner.DestroyNow(g);
            }
            s_Cache.Clear();
        }

        static string LastPart(string path)
        {
            int i = path.LastIndexOf('/');
            return i >= 0 ? path.Substring(i + 1) : path;
        }

        static string FindFile(string path, params string[] extensions)
        {
            string baseDir = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in extensions)
            {
                string f = Path.Combine(baseDir, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        static Object LoadUncached(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                GameObject prefab = null;
                if (PrefabFactory != null)
                {
                    PlayerLoopRunner.BeginAsset();
                    try { prefab = PrefabFactory(path); }
                    finally { PlayerLoopRunner.EndAsset(); }
                }
                if (prefab != null) return prefab;
                if (type == typeof(Object))
                {
                    string file = FindFile(path, ".json", ".txt", ".bytes");
                    if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = LastPart(path) };
                }
                // A path with no prefab still gives a new empty GameObject named after its last
                // part here, while Unity returns null for an asset that does not exist.
                PlayerLoopRunner.BeginAsset();
                try { return new GameObject(LastPart(path)); }
                finally { PlayerLoopRunner.EndAsset(); }
            }
            if (type == typeof(TextAsset))
            {
                string file = FindFile(path, ".json", ".txt", ".bytes");
                if (file == null) return null;
                return new TextAsset(File.ReadAllBytes(file)) { name = LastPart(path) };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = FindFile(path, ".json", ".asset");
                if (file == null) return null;
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                JsonFill.FromJsonOverwrite(File.ReadAllText(file), so);
                so.name = LastPart(path);
                return so;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject g = Load(path, typeof(GameObject)) as GameObject;
                return g != null ? g.GetComponent(type) : null;
            }
            // Any other non-abstract type gets a blank placeholder even when no such asset exists,
            // while Unity returns null.
            if (type.IsAbstract) return null;
            Object placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = LastPart(path);
            return placeholder;
        }
    }
}
