// Stand-in for the Unity engine: the player loop. A host or a test steps it frame by frame; it sends the
// components' messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy),
// runs coroutines, invokes and the continuations of awaits, sends OnMouseDown/OnMouseUp, and destroys objects
// at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static int suspended;
        static float fixedAccumulator;
        static GameObject mouseTarget;
        // Each start has its own, so what an earlier start still awaits never resumes in a later one.
        static UnitySynchronizationContext mainThread = new UnitySynchronizationContext();

        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        /// <summary>
        /// Each Step advances the clocks by this fixed amount, whereas Unity measures the real time
        /// that passed between frames.
        /// </summary>
        public static float FrameTime { get; set; } = 0.02f;

        class InvokeEntry { public MonoBehaviour owner; public string method; public float at; public float repeat; }

        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            foreach (var so in assets.ToArray()) DestroyNow(so);
            objects.Clear(); assets.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            Exceptions.Clear(); suspended = 0; fixedAccumulator = 0f; QuitRequested = false; mouseTarget = null;
            mainThread = new UnitySynchronizationContext();
            Time.ResetClock();
            Input.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reload();
            Resources.ClearCache();
        }

        // Builds objects as a scene or prefab does: components get their fields first, then Awake/OnEnable.
        public static T Build<T>(Func<T> build)
        {
            Suspend();
            T result;
            try { result = build(); }
            finally { Resume(); }
            return result;
        }
        // Makes an asset of what build creates, as a prefab in the project: not in any scene, never updated;
        // Instantiate makes the live copies.
        public static T Prefab<T>(Func<T> build) where T : Object
        {
            suspended++;
            int mark = serial;
            try { return build(); }
            finally
            {
                suspended--;
                objects.RemoveAll(o => o.serial >= mark);
            }
        }

        internal static void Suspend() { suspended++; }
        internal static void Resume()
        {
            if (--suspended > 0) return;
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy && go.components.Any(c => c is MonoBehaviour b && !b.awoken))
                    foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) if (!b.destroyed) Wake(b);
        }
        public static void Build(Action build) { Build<object>(() => { build(); return null; }); }

        public static void Frames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Step(); }
        public static void Seconds(float seconds) { float end = Time.unscaledTime + seconds; while (Time.unscaledTime < end - 1e-5f && !QuitRequested) Step(); }
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames && !QuitRequested; i++) { if (condition()) return true; Step(); }
            return condition();
        }

        public static void Step()
        {
            var outer = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(mainThread);
            SceneManager.ProcessPending();
            Time.BeginFrame(FrameTime);
            foreach (var b in Behaviours())
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    var r = CallMessage(b, "Start", null);
                    if (r is IEnumerator e) StartCoroutine(b, e);
                }
            fixedAccumulator += Time.deltaTime;
            // The catch-up loop has no limit here, whereas Unity caps a frame's delta at
            // Time.maximumDeltaTime and so bounds how many fixed steps one frame runs.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                // Bodies are moved here before FixedUpdate is sent, whereas Unity sends
                // FixedUpdate first and runs its physics step after it.
                foreach (var rb in AllComponents<Rigidbody>()) rb.Simulate(Time.fixedDeltaTime);
                foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) CallMessage(b, "FixedUpdate", null);
                Time.inFixedStep = false;
                RunCoroutines(y => y is WaitForFixedUpdate);
            }
            SendMouseEvents();
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) CallMessage(b, "Update", null);
            RunInvokes();
            RunCoroutines(y => !(y is WaitForEndOfFrame) && !(y is WaitForFixedUpdate));
            mainThread.Run(FrameTime);
            foreach (var a in AllComponents<Animator>()) a.Tick(Time.deltaTime);
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) CallMessage(b, "LateUpdate", null);
            RunCoroutines(y => y is WaitForEndOfFrame);
            foreach (var pair in pendingDestroy.ToArray())
                if (pair.Value <= Time.time) { pendingDestroy.Remove(pair); DestroyNow(pair.Key); }
            System.Threading.SynchronizationContext.SetSynchronizationContext(outer);
        }

        // A left press over a collider that the main camera sees sends it OnMouseDown; the release, OnMouseUp.
        static void SendMouseEvents()
        {
            // Only OnMouseDown and OnMouseUp are sent here, whereas Unity also sends OnMouseEnter,
            // OnMouseOver, OnMouseExit, OnMouseDrag and OnMouseUpAsButton.
            var cam = Camera.main;
            if (Input.GetMouseButtonDown(0) && cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                mouseTarget = hit.collider.gameObject;
                mouseTarget.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
            if (Input.GetMouseButtonUp(0) && mouseTarget)
            {
                mouseTarget.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
                mouseTarget = null;
            }
        }

        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
        internal static void Broadcast(string message, object arg)
        {
            foreach (var b in Behaviours()) if (b.awoken && b.isActiveAndEnabled) CallMessage(b, message, arg);
        }

        public static IEnumerable<GameObject> AllGameObjects() { return objects.Where(o => !o.destroyed).ToArray(); }
        internal static IEnumerable<ScriptableObject> ScriptableObjects() { return assets.Where(o => !o.destroyed).ToArray(); }
        static MonoBehaviour[] Behaviours() { return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(c => !c.destroyed).ToArray(); }
        static T[] AllComponents<T>() where T : Component { return objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).Where(c => !c.destroyed).ToArray(); }

        internal static void Register(GameObject go) { go.serial = serial++; objects.Add(go); }
        static int serial;
        internal static void Register(ScriptableObject so) { assets.Add(so); }
        internal static void RootChanged(GameObject go, bool isRoot) { }

        internal static void ComponentAdded(Component c)
        {
            if (suspended > 0 || !(c is MonoBehaviour b) || !c.gameObject.activeInHierarchy) return;
            Wake(b);
        }
        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; CallMessage(b, "Awake", null); }
            if (b.enabled && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy) { b.enableSent = true; CallMessage(b, "OnEnable", null); }
        }

        internal static void Awaken(GameObject root)
        {
            if (!root.activeInHierarchy || root.destroyed) return;
            foreach (var b in root.components.OfType<MonoBehaviour>().ToArray()) if (!b.destroyed) Wake(b);
            foreach (Transform child in root.transform) Awaken(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (suspended > 0) return;
            if (active) { Awaken(go); return; }
            Disable(go);
        }
        static void Disable(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                if (b.enableSent) { b.enableSent = false; CallMessage(b, "OnDisable", null); }
            coroutines.RemoveAll(c => c.owner.gameObject == go);
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Disable(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (suspended > 0 || !(b is MonoBehaviour m)) return;
            if (value) Wake(m);
            else if (m.enableSent) { m.enableSent = false; CallMessage(m, "OnDisable", null); }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                // Taken out of the live scene first: OnDisable and OnDestroy no longer find it there.
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                objects.Remove(go);
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
                go.transform.OnDestroyed();
                coroutines.RemoveAll(c => c.owner.gameObject == go);
                go.OnDestroyed();
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else if (obj is ScriptableObject so)
            {
                CallMessage(so, "OnDisable", null); CallMessage(so, "OnDestroy", null);
                assets.Remove(so); so.OnDestroyed();
            }
            else obj.OnDestroyed();
        }
        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.enableSent) { b.enableSent = false; CallMessage(b, "OnDisable", null); }
                if (b.awoken) CallMessage(b, "OnDestroy", null);
                coroutines.RemoveAll(co => co.owner == b);
                invokes.RemoveAll(i => i.owner == b);
            }
            c.OnDestroyed();
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            lock (methodCache)
            {
                if (methodCache.TryGetValue((type, name), out var m)) return m;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methodCache[(type, name)] = m;
                return m;
            }
        }

        public static object CallMessage(object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(m.IsStatic ? null : target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
        }
        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && (co == null && routine == null || c == co || c.root == routine)).ToList())
            { c.done = true; coroutines.Remove(c); }
        }

        static void RunCoroutines(Func<object, bool> phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co) || co.startedFrame == Time.frameCount && co.wait == null) continue;
                if (!phase(co.wait) || !Ready(co)) continue;
                Advance(co);
            }
        }
        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= co.until;
                case WaitForSecondsRealtime w: return !w.keepWaiting;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }
        static void Advance(Coroutine co)
        {
            co.startedFrame = Time.frameCount;
            while (true)
            {
                if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; coroutines.Remove(co); return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                if (y is WaitForSecondsRealtime r) r.Begin();
                return;
            }
        }

        // Invoke / InvokeRepeating
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.at > Time.time) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
                if (i.owner.gameObject.activeInHierarchy) CallMessage(i.owner, i.method, null);
            }
        }
    }
}
