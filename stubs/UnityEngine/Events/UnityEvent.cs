// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvent, written for this project's scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> listeners;
        // Calls bound in the inspector: saved with the scene or prefab, so a copy calls them on its own copies of the targets.
        [NonSerialized] internal List<Delegate> persistent = new List<Delegate>();

        protected void AddCall(Delegate call) { if (call != null) (listeners ??= new List<Delegate>()).Add(call); }
        protected void RemoveCall(Delegate call) { listeners?.RemoveAll(d => d.Equals(call)); }
        protected Delegate[] Snapshot() { return listeners == null ? persistent.ToArray() : persistent.Concat(listeners).ToArray(); }

        internal UnityEventBase CopyFor(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in persistent) copy.persistent.Add(Delegate.CreateDelegate(d.GetType(), map((Object)d.Target), d.Method));
            return copy;
        }

        public void RemoveAllListeners() { listeners?.Clear(); }
        public override string ToString() { return base.ToString() + " " + GetType().FullName; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { foreach (var d in Snapshot()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { foreach (var d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
    }

    /// <summary>
    /// Unity's two-argument event also has AddListener and RemoveListener; this stub has neither.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1) { foreach (var d in Snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
}
