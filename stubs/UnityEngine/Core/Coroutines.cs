// Stand-in for the Unity engine (UnityEngine): coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int startedFrame;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        internal void Begin() { until = Time.realtimeSinceStartup + waitTime; }
        /// <summary>
        /// The end time is set on the first check and never cleared, so yielding the same instance
        /// a second time ends at once. Unity clears it when the wait ends and in Reset, so a reused
        /// instance waits the full time again.
        /// </summary>
        public override bool keepWaiting { get { if (until < 0f) Begin(); return Time.realtimeSinceStartup < until; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool doneFlag;
        Action<AsyncOperation> completedHandlers;
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get { return doneFlag; } }
        public event Action<AsyncOperation> completed
        {
            add { if (doneFlag) value(this); else completedHandlers += value; }
            remove { completedHandlers -= value; }
        }
        internal void Finish()
        {
            progress = 1f;
            doneFlag = true;
            completedHandlers?.Invoke(this);
        }
    }
}
