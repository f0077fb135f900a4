// Stand-in for the Unity engine (UnityEngine): UnitySynchronizationContext, the main thread's synchronization context.
// A script's await resumes on the main thread, in the frame loop, as in Unity. Frames here take no real time, so while
// a script's async method waits and nothing has come back yet, a frame lasts up to its FrameTime in real time, as a
// frame of the game would.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    internal sealed class UnitySynchronizationContext : SynchronizationContext
    {
        readonly List<KeyValuePair<SendOrPostCallback, object>> posted = new List<KeyValuePair<SendOrPostCallback, object>>();
        int waiting;

        public override void Post(SendOrPostCallback callback, object state)
        {
            lock (posted)
            {
                posted.Add(new KeyValuePair<SendOrPostCallback, object>(callback, state));
                Monitor.PulseAll(posted);
            }
        }

        public override void OperationStarted() { Interlocked.Increment(ref waiting); }
        public override void OperationCompleted() { Interlocked.Decrement(ref waiting); }

        internal void Run(float frameTime)
        {
            KeyValuePair<SendOrPostCallback, object>[] due;
            lock (posted)
            {
                if (posted.Count == 0 && Volatile.Read(ref waiting) > 0) Monitor.Wait(posted, TimeSpan.FromSeconds(frameTime));
                due = posted.ToArray();
                posted.Clear();
            }
            foreach (var p in due)
            {
                try { p.Key(p.Value); }
                catch (Exception e) { Engine.Report(e); }
            }
        }
    }
}
