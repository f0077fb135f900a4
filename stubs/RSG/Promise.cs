// Stand-in for RSG Promise (C-Sharp-Promise library): promises that resolve or reject once and run their handlers,
// whether added before or after settling; Then, All and Race as the game calls them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Then(Action onResolved, Action<Exception> onRejected);
    }

    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved, Action<Exception> onRejected);
    }

    public class Promise<T> : IPromise<T>
    {
        enum State { Pending, Resolved, Rejected }
        State state;
        T value;
        Exception error;
        List<Action> handlers = new List<Action>();
        internal bool reportUnhandled;

        internal bool IsPending { get { return state == State.Pending; } }

        public void Resolve(T value)
        {
            Settle(State.Resolved, value, null);
        }

        public void Reject(Exception ex)
        {
            Settle(State.Rejected, default(T), ex);
        }

        void Settle(State to, T result, Exception ex)
        {
            if (state != State.Pending)
                throw StateError("Attempt to " + (to == State.Resolved ? "resolve" : "reject") + " a promise that is already " + state.ToString().ToLowerInvariant());
            state = to;
            value = result;
            error = ex;
            var waiting = handlers;
            handlers = null;
            if (to == State.Rejected && reportUnhandled && waiting.Count == 0) UnityEngine.Engine.Report(ex);
            foreach (var handler in waiting) handler();
        }

        // The game's PromiseStateException lives in the game's assembly, which references this one.
        static Exception StateError(string message)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("RSG.Exceptions.PromiseStateException")).FirstOrDefault(t => t != null);
            // When no loaded assembly defines that type, this stub throws
            // InvalidOperationException instead, whereas the library itself always throws its
            // PromiseStateException on a second resolve or reject.
            return type != null ? (Exception)Activator.CreateInstance(type, message) : new InvalidOperationException(message);
        }

        // The returned promise resolves once the handler ran, or rejects with what it threw or with an unhandled rejection.
        public IPromise Then(Action<T> onResolved, Action<Exception> onRejected)
        {
            var next = new Promise();
            next.core.reportUnhandled = true;
            Action settled = () =>
            {
                if (state == State.Rejected && onRejected == null)
                {
                    next.Reject(error);
                    return;
                }
                try
                {
                    if (state == State.Resolved) onResolved?.Invoke(value);
                    else onRejected(error);
                }
                catch (Exception ex)
                {
                    next.Reject(ex);
                    return;
                }
                next.Resolve();
            };
            if (state == State.Pending) handlers.Add(settled);
            else settled();
            return next;
        }

        public static IPromise<T> Resolved(T value)
        {
            var promise = new Promise<T>();
            promise.Resolve(value);
            return promise;
        }

        public static IPromise<T> Rejected(Exception ex)
        {
            var promise = new Promise<T>();
            promise.Reject(ex);
            return promise;
        }

        // Settles as the first of the promises settles.
        public static IPromise<T> Race(params IPromise<T>[] promises)
        {
            if (promises.Length == 0) throw new InvalidOperationException("At least 1 input promise must be provided for Race");
            var race = new Promise<T>();
            foreach (var promise in promises)
                promise.Then(v => { if (race.IsPending) race.Resolve(v); }, ex => { if (race.IsPending) race.Reject(ex); });
            return race;
        }
    }

    public class Promise : IPromise
    {
        internal readonly Promise<object> core = new Promise<object>();

        public void Resolve()
        {
            core.Resolve(null);
        }

        public void Reject(Exception ex)
        {
            core.Reject(ex);
        }

        public IPromise Then(Action onResolved)
        {
            return Then(onResolved, null);
        }

        public IPromise Then(Action onResolved, Action<Exception> onRejected)
        {
            return core.Then(_ => onResolved?.Invoke(), onRejected);
        }

        // Resolves when all the promises resolved; rejects with the first rejection.
        public static IPromise All(params IPromise[] promises)
        {
            var all = new Promise();
            int remaining = promises.Length;
            if (remaining == 0) all.Resolve();
            foreach (var promise in promises)
                promise.Then(() => { if (--remaining == 0 && all.core.IsPending) all.Resolve(); }, ex => { if (all.core.IsPending) all.Reject(ex); });
            return all;
        }
    }
}
