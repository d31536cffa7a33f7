// Stand-in for the Unity engine: SceneManager and Scene. A load, at the end of the frame, destroys what is not kept
// and has the host's scene builder make the new scene's roots.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_BuildIndex;
        internal bool m_Valid;

        public int buildIndex { get { return m_Valid ? m_BuildIndex : -1; } }
        public string name { get { return m_Valid ? SceneManager.NameOf(m_BuildIndex) : null; } }
        public bool isLoaded { get { return m_Valid; } }
        public bool IsValid() { return m_Valid; }
        public GameObject[] GetRootGameObjects() { return PlayerLoopRunner.GetRootGameObjects(); }

        public static bool operator ==(Scene a, Scene b) { return a.m_Valid == b.m_Valid && a.m_BuildIndex == b.m_BuildIndex; }
        public static bool operator !=(Scene a, Scene b) { return !(a == b); }
        public override bool Equals(object other) { return other is Scene && this == (Scene)other; }
        public override int GetHashCode() { return m_BuildIndex; }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public class SceneManager
    {
        /// <summary>Stand-in only: set by the host; builds the roots of the scene with this build index.</summary>
        public static Action<int> SceneBuilder;

        /// <summary>Stand-in only: the scenes' names by build index, set by the host.</summary>
        public static string[] SceneNames = new string[0];

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static Scene s_Active;
        static readonly List<KeyValuePair<int, AsyncOperation>> s_Pending = new List<KeyValuePair<int, AsyncOperation>>();

        public static int sceneCount { get { return s_Active.m_Valid ? 1 : 0; } }
        public static int sceneCountInBuildSettings { get { return SceneNames.Length; } }

        internal static string NameOf(int index)
        {
            return index >= 0 && index < SceneNames.Length ? SceneNames[index] : "Scene" + index;
        }

        static int IndexOf(string name)
        {
            for (int i = 0; i < SceneNames.Length; i++) if (SceneNames[i] == name) return i;
            if (name.StartsWith("Scene")) { int n; if (int.TryParse(name.Substring(5), out n)) return n; }
            throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(int sceneBuildIndex) { Queue(sceneBuildIndex, null); }
        public static void LoadScene(string sceneName) { Queue(IndexOf(sceneName), null); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(sceneBuildIndex, null); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(IndexOf(sceneName), null); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            Queue(sceneBuildIndex, op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(IndexOf(sceneName)); }

        static void Queue(int index, AsyncOperation op)
        {
            s_Pending.Add(new KeyValuePair<int, AsyncOperation>(index, op));
        }

        /// <summary>Stand-in only: loads a scene at once (the host's start, tests).</summary>
        public static void LoadNow(int index)
        {
            PlayerLoopRunner.DestroySceneObjects();
            s_Active = new Scene { m_BuildIndex = index, m_Valid = true };
            Time.LevelLoaded();
            PlayerLoopRunner.SuspendAwake();
            try
            {
                if (SceneBuilder != null) SceneBuilder(index);
            }
            catch (Exception e)
            {
                PlayerLoopRunner.Report(e);
            }
            finally
            {
                PlayerLoopRunner.ResumeAwake();
            }
            if (sceneLoaded != null) sceneLoaded(s_Active, LoadSceneMode.Single);
        }

        /// <summary>At the end of a frame: a plain load happens; an async one reaches 0.9, then loads once activation is allowed.</summary>
        internal static void RunPendingLoads()
        {
            if (s_Pending.Count == 0) return;
            foreach (KeyValuePair<int, AsyncOperation> p in s_Pending.ToArray())
            {
                AsyncOperation op = p.Value;
                if (op != null)
                {
                    if (op.m_Progress < 0.9f) { op.m_Progress = 0.9f; continue; }
                    if (!op.allowSceneActivation) continue;
                }
                s_Pending.Remove(p);
                LoadNow(p.Key);
                if (op != null) op.Complete();
                return; // one load a frame
            }
        }

        internal static void ResetState()
        {
            s_Pending.Clear();
            s_Active = default(Scene);
        }
    }
}
