// Stand-in for the Unity engine's UnityEvent: listeners added in code, called in order on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate call) { listeners.Add(call); }
        protected void Remove(Delegate call) { listeners.Remove(call); }
        protected IEnumerable<Delegate> Calls { get { return listeners.ToArray(); } }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (Delegate d in Calls) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Calls) ((UnityAction<T0>)d)(arg0); }
    }

    /// <summary>
    /// This stub gives the two-argument event no AddListener, RemoveListener or Invoke, unlike
    /// Unity's UnityEvent&lt;T0, T1&gt;, which has all three.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
    }
}
