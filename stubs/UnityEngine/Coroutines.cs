// Stand-in for the Unity engine: coroutines and the yield instructions (waits on the game's own clock).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntilTime = -1f;
        readonly float m_WaitTime;
        public WaitForSecondsRealtime(float time) { m_WaitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0f) m_WaitUntilTime = Time.realtimeSinceStartup + m_WaitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntilTime - 1e-5f;
                if (!wait) m_WaitUntilTime = -1f;
                return wait;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;
        bool m_Allow = true;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }
        public bool allowSceneActivation { get { return m_Allow; } set { m_Allow = value; } }

        internal void Complete()
        {
            // Sets progress to 1 and isDone without looking at allowSceneActivation; in Unity a
            // scene load with allowSceneActivation false stays at progress 0.9 and is not done
            // until the flag is set true.
            m_Progress = 1f;
            m_IsDone = true;
        }
    }

    /// <summary>A running coroutine: the enumerator and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        internal bool m_Done;

        enum Wait { Frame, Seconds, EndOfFrame, Custom, Child, Async }
        Wait m_Wait;
        int m_Frame;
        double m_Until;
        CustomYieldInstruction m_Custom;
        Coroutine m_Child;
        AsyncOperation m_Async;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
        }

        internal void Stop()
        {
            if (m_Done) return;
            m_Done = true;
            if (m_Child != null) m_Child.Stop();
            PlayerLoopRunner.Forget(this);
        }

        internal bool IsReady(bool endOfFrame)
        {
            if (m_Wait == Wait.EndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (m_Wait)
            {
                case Wait.Frame: return Time.frameCount > m_Frame;
                case Wait.Seconds: return Time.s_Time >= m_Until - 1e-5 && Time.frameCount > m_Frame;
                case Wait.Custom: return Time.frameCount > m_Frame && !m_Custom.keepWaiting;
                case Wait.Child: return m_Child.m_Done;
                case Wait.Async: return Time.frameCount > m_Frame && m_Async.isDone;
            }
            return true;
        }

        /// <summary>Runs the enumerator to its next yield and notes what it waits for.</summary>
        internal void Step()
        {
            if (m_Done) return;
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                PlayerLoopRunner.Report(e);
                more = false;
            }
            if (!more || m_Owner.m_Destroyed)
            {
                Stop();
                return;
            }
            object y = m_Routine.Current;
            m_Frame = Time.frameCount;
            m_Child = null;
            m_Custom = null;
            m_Async = null;
            if (y is WaitForSeconds)
            {
                m_Wait = Wait.Seconds;
                m_Until = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is WaitForEndOfFrame) m_Wait = Wait.EndOfFrame;
            else if (y is CustomYieldInstruction)
            {
                m_Wait = Wait.Custom;
                m_Custom = (CustomYieldInstruction)y;
            }
            else if (y is Coroutine)
            {
                m_Wait = Wait.Child;
                m_Child = (Coroutine)y;
            }
            else if (y is AsyncOperation)
            {
                m_Wait = Wait.Async;
                m_Async = (AsyncOperation)y;
            }
            else if (y is IEnumerator)
            {
                Coroutine child = PlayerLoopRunner.StartCoroutine(m_Owner, (IEnumerator)y, null);
                if (child == null) m_Wait = Wait.Frame;
                else
                {
                    m_Wait = Wait.Child;
                    m_Child = child;
                }
            }
            else m_Wait = Wait.Frame;
        }
    }
}
