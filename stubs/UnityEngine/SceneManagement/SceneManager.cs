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
    }

    public class SceneManager
    {
        /// <summary>Stand-in only: set by the host; builds the roots of the scene with this build index.</summary>
        public static Action<int> SceneBuilder;

        /// <summary>Stand-in only: the scenes' names by build index, set by the host.</summary>
        public static string[] SceneNames = new string[0];

        static Scene s_Active;
        static readonly List<KeyValuePair<int, AsyncOperation>> s_Pending = new List<KeyValuePair<int, AsyncOperation>>();

        internal static string NameOf(int index)
        {
            return index >= 0 && index < SceneNames.Length ? SceneNames[index] : "Scene" + index;
        }

        static int IndexOf(string name)
        {
            for (int i = 0; i < SceneNames.Length; i++) if (SceneNames[i] == name) return i;
            throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(int sceneBuildIndex) { s_Pending.Add(new KeyValuePair<int, AsyncOperation>(sceneBuildIndex, null)); }
        public static void LoadScene(string sceneName) { LoadScene(IndexOf(sceneName)); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<int, AsyncOperation>(sceneBuildIndex, op));
            return op;
        }

        /// <summary>Stand-in only: loads a scene at once (the host's start, tests).</summary>
        public static void LoadNow(int index)
        {
            PlayerLoopRunner.DestroySceneObjects();
            s_Active = new Scene { m_BuildIndex = index, m_Valid = true };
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
