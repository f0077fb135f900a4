// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are made by builders that the host
// registers for a build index and a name; loading runs the builder at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads scenes by running builders registered with Register. A load is queued, and
    /// ProcessPending runs it at the start of a frame. In Single mode it first unloads every loaded
    /// scene except DontDestroyOnLoad, then runs the builder with new objects placed in the new
    /// scene. Each load gets a fresh handle, counting up from 3 after the two built-in scenes.
    /// </summary>
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int handleValue;
        internal Scene(int handle) { handleValue = handle; }
        SceneManager.SceneData Data { get { return SceneManager.Data(handleValue); } }
        public int handle { get { return handleValue; } }
        public string name { get { return Data?.name; } }
        public int buildIndex { get { return Data?.buildIndex ?? -1; } }
        public bool isLoaded { get { return Data?.loaded ?? false; } }
        public GameObject[] GetRootGameObjects()
        {
            int h = handleValue;
            return Engine.AllGameObjects().Where(g => g.transform.parent == null && g.sceneRef.handleValue == h).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.handleValue == b.handleValue; }
        public static bool operator !=(Scene a, Scene b) { return a.handleValue != b.handleValue; }
        public override bool Equals(object other) { return other is Scene s && s == this; }
        public override int GetHashCode() { return handleValue; }
    }

    public static class SceneManager
    {
        internal class SceneData { public int handle; public string name; public int buildIndex; public bool loaded; }
        class Entry { public int index; public string name; public Action build; }
        class Pending { public Entry entry; public LoadSceneMode mode; public AsyncOperation op; }

        static readonly List<Entry> buildSettings = new List<Entry>();
        static readonly Dictionary<int, SceneData> scenes = new Dictionary<int, SceneData>();
        static readonly List<Pending> pending = new List<Pending>();
        static int nextHandle = 3;
        static Scene active = CreateDefault();
        static Scene? building;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static Scene CreateDefault()
        {
            scenes[1] = new SceneData { handle = 1, name = "Untitled", buildIndex = -1, loaded = true };
            scenes[2] = new SceneData { handle = 2, name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
            return new Scene(1);
        }
        internal static SceneData Data(int handle) { return scenes.TryGetValue(handle, out var d) ? d : null; }
        internal static Scene SceneForNewObjects { get { return building ?? active; } }
        internal static void MoveToDontDestroy(GameObject go) { SetScene(go, new Scene(2)); }
        static void SetScene(GameObject go, Scene s) { go.sceneRef = s; foreach (Transform c in go.transform) SetScene(c.gameObject, s); }

        // The host's part: registers the builder of a scene under its build index and name.
        public static void Register(int buildIndex, string name, Action build)
        {
            buildSettings.RemoveAll(e => e.index == buildIndex);
            buildSettings.Add(new Entry { index = buildIndex, name = name, build = build });
        }
        internal static void Reset()
        {
            pending.Clear(); scenes.Clear(); building = null;
            active = CreateDefault();
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }

        public static Scene GetActiveScene() { return active; }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = active; active = scene;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneByName(string name) { var d = scenes.Values.FirstOrDefault(s => s.loaded && s.name == name); return new Scene(d?.handle ?? 0); }
        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            var d = scenes.Values.FirstOrDefault(s => s.loaded && s.buildIndex == buildIndex);
            if (d != null) return new Scene(d.handle);
            var e = Find(buildIndex.ToString());
            if (e == null) return new Scene(0);
            var stub = new SceneData { handle = nextHandle++, name = e.name, buildIndex = e.index };
            scenes[stub.handle] = stub;
            return new Scene(stub.handle);
        }

        static Entry Find(string nameOrIndex)
        {
            return buildSettings.FirstOrDefault(e => e.name == nameOrIndex || e.index.ToString() == nameOrIndex
                || nameOrIndex.EndsWith("/" + e.name) || nameOrIndex.EndsWith("/" + e.name + ".unity"));
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex.ToString(), LoadSceneMode.Single); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode, null); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex.ToString(), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(sceneBuildIndex.ToString(), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, mode, new AsyncOperation()); }

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode, AsyncOperation op)
        {
            var entry = Find(sceneName);
            if (entry == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            pending.Add(new Pending { entry = entry, mode = mode, op = op });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        /// <summary>
        /// Unloading is finished before this returns, and the last loaded scene can be unloaded
        /// too. In Unity the operation runs over later frames, and the last loaded scene cannot be
        /// unloaded.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) return null;
            var op = new AsyncOperation();
            Unload(scene);
            op.Finish();
            return op;
        }

        static void Unload(Scene scene)
        {
            foreach (var go in scene.GetRootGameObjects()) Engine.DestroyNow(go);
            scenes[scene.handle].loaded = false;
            if (active == scene) active = new Scene(scenes.Values.FirstOrDefault(s => s.loaded && s.handle != 2)?.handle ?? 1);
            sceneUnloaded?.Invoke(scene);
        }

        // Called by the player loop at the start of each frame.
        internal static void ProcessPending()
        {
            foreach (var p in pending.ToArray())
            {
                if (p.op != null)
                {
                    // Progress rises by 0.3 each frame up to 0.9, whatever the scene holds. From
                    // zero, a load activates on the third frame if allowSceneActivation is set. In
                    // Unity, progress follows the real loading.
                    p.op.progress = Mathf.Min(0.9f, p.op.progress + 0.3f);
                    if (p.op.progress < 0.9f || !p.op.allowSceneActivation) continue;
                }
                pending.Remove(p);
                Activate(p);
            }
        }

        static void Activate(Pending p)
        {
            if (p.mode == LoadSceneMode.Single)
                foreach (var s in scenes.Values.Where(s => s.loaded && s.handle != 2).ToList()) Unload(new Scene(s.handle));
            var data = new SceneData { handle = nextHandle++, name = p.entry.name, buildIndex = p.entry.index, loaded = true };
            scenes[data.handle] = data;
            var scene = new Scene(data.handle);
            if (p.mode == LoadSceneMode.Single) active = scene;
            building = scene;
            try { Engine.Build(p.entry.build); }
            finally { building = null; }
            Time.levelLoadTime = Time.time;
            sceneLoaded?.Invoke(scene, p.mode);
            p.op?.Finish();
        }
    }
}
