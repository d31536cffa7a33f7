// Stand-in for the Unity engine: UnityEvent and its generic forms, holding listeners added from code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        // Listeners in the order they were added; a delegate may be added more than once.
        internal readonly List<Delegate> listeners = new List<Delegate>();

        internal void Add(Delegate call)
        {
            if (call != null)
                listeners.Add(call);
        }

        internal void Remove(Delegate call)
        {
            // Removes every copy of the same target and method, as Unity does.
            listeners.RemoveAll(d => d.Equals(call));
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        // A copy is handed out, so a listener that adds or removes listeners does not upset the call.
        internal Delegate[] Calls()
        {
            return listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (Delegate d in Calls())
                ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls())
                ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in Calls())
                ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}
