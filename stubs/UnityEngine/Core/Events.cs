// Stand-in for Unity's UnityEngine.Events (engine not available here): UnityEvent listener lists and UnityAction delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate d)
        {
            if (d != null)
            {
                listeners.Add(d);
            }
        }

        public void RemoveAllListeners() { listeners.Clear(); }

        // Listeners are called over a copy, so they may add or remove listeners while the event runs.
        protected Delegate[] Snapshot() { return listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }

        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
