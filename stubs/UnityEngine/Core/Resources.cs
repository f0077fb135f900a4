// Stand-in for the Unity engine (UnityEngine): Resources. Assets live under a Resources folder beside the
// program: a ScriptableObject is a JSON file of its fields; a prefab is a JSON tree of objects
// ({"name", "active", "tag", "layer", "components": [{"type", fields...}], "children": [...]}), where a
// reference is {"$ref": "path/from/the/root"} inside the tree, {"$asset": "resource path"} to another
// asset, or both for an object inside another prefab; an event's inspector-bound calls are
// {"calls": [{"target": {"$ref": ...}, "type": "component type", "method": "name"}]}; art (sprites, textures, sounds, meshes) is a blank placeholder of the asked type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() { cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Trim('/');
            string key = path + "|" + systemTypeInstance.FullName;
            if (cache.TryGetValue(key, out var cached) && cached) return cached;
            var loaded = LoadUncached(path, systemTypeInstance);
            if (loaded != null) cache[key] = loaded;
            return loaded;
        }

        static Object LoadUncached(string path, Type type)
        {
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            if (type == typeof(TextAsset))
            {
                var textFile = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault();
                return textFile != null ? new TextAsset(File.ReadAllText(textFile)) { name = Path.GetFileName(path) } : null;
            }
            string json = full + ".json";
            if (File.Exists(json))
            {
                var token = JObject.Parse(File.ReadAllText(json));
                bool prefab = token["components"] != null || token["children"] != null;
                if (prefab)
                {
                    var go = BuildPrefab(token, Path.GetFileName(path));
                    if (type == typeof(Object) || type == typeof(GameObject)) return go;
                    return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
                }
                var soType = token["$type"] != null ? TypeFinder.Find((string)token["$type"]) : type;
                if (soType == null || !typeof(ScriptableObject).IsAssignableFrom(soType) || !type.IsAssignableFrom(soType)) return null;
                return ReadAsset(token, soType, Path.GetFileName(path));
            }
            var art = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault();
            if (art == null) return null;
            // Art gives a blank object of the asked type with no pixel, sound or mesh data; an
            // untyped load gives a Sprite, where Unity gives the file's main asset, such as a
            // Texture2D.
            var artType = type == typeof(Object) ? typeof(Sprite) : type;
            if (artType.IsAbstract || typeof(Component).IsAssignableFrom(artType) || artType == typeof(GameObject)) return null;
            var blank = (Object)Activator.CreateInstance(artType, true);
            blank.name = Path.GetFileName(path);
            return blank;
        }

        static ScriptableObject ReadAsset(JObject token, Type type, string name)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = (string)token["name"] ?? name;
            Populate(so, token, null);
            ScriptableObject.Enable(so);
            return so;
        }

        // Prefabs: built under suspension, never registered in a scene; Instantiate makes the live copies.
        static GameObject BuildPrefab(JObject root, string name)
        {
            Engine.Suspend();
            try
            {
                var pending = new List<KeyValuePair<Component, JObject>>();
                var go = BuildNode(root, name, pending);
                foreach (var p in pending) Populate(p.Key, p.Value, go.transform);
                return go;
            }
            finally { Engine.Resume(); }
        }
        static GameObject BuildNode(JObject node, string defaultName, List<KeyValuePair<Component, JObject>> pending)
        {
            var comps = (node["components"] as JArray ?? new JArray()).Cast<JObject>().ToList();
            bool rect = comps.Any(c => ((string)c["type"])?.EndsWith("RectTransform") == true);
            var go = new GameObject((string)node["name"] ?? defaultName, false, rect ? new[] { typeof(RectTransform) } : new Type[0]);
            if (node["tag"] != null) go.tag = (string)node["tag"];
            if (node["layer"] != null) go.layer = (int)node["layer"];
            if (node["active"] != null && !(bool)node["active"]) go.SetActive(false);
            foreach (var c in comps)
            {
                var type = TypeFinder.Find((string)c["type"]) ?? throw new InvalidOperationException("Unknown component type " + c["type"]);
                var comp = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                pending.Add(new KeyValuePair<Component, JObject>(comp, c));
            }
            foreach (JObject child in node["children"] as JArray ?? new JArray())
                BuildNode(child, "GameObject", pending).transform.SetParent(go.transform, false);
            return go;
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Any field, public or private, and any writable property named in the asset is set here;
        /// Unity fills only public or [SerializeField] fields and never properties.
        /// </summary>
        static void Populate(object target, JObject fields, Transform root)
        {
            // What the asset leaves out is the engine's default, never null (a string is "").
            Cloner.FillSerializedDefaults(target);
            foreach (var prop in fields.Properties())
            {
                if ((prop.Name == "type" && target is Component) || prop.Name == "$type" || (prop.Name == "name" && target is ScriptableObject)) continue;
                FieldInfo f = null; PropertyInfo p = null;
                for (var t = target.GetType(); t != null && f == null && p == null; t = t.BaseType)
                {
                    f = t.GetField(prop.Name, Members | BindingFlags.DeclaredOnly);
                    if (f == null) p = t.GetProperty(prop.Name, Members | BindingFlags.DeclaredOnly);
                }
                // A name in the asset that the type lacks throws here, while Unity's serializer
                // quietly drops such data.
                if (f == null && (p == null || !p.CanWrite)) throw new InvalidOperationException(target.GetType().Name + " has no field " + prop.Name);
                var memberType = f != null ? f.FieldType : p.PropertyType;
                var value = Convert(prop.Value, memberType, root);
                if (f != null) f.SetValue(target, value); else p.SetValue(target, value);
            }
        }

        static object Convert(JToken token, Type type, Transform root)
        {
            if (token.Type == JTokenType.Null) return null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (token is JObject sub && sub["$asset"] != null && sub["$ref"] != null)
                {
                    var inAsset = (Load((string)sub["$asset"], typeof(GameObject)) as GameObject)?.transform.Find((string)sub["$ref"]);
                    if (inAsset == null) return null;
                    return type == typeof(GameObject) ? inAsset.gameObject : type == typeof(Transform) ? (object)inAsset : inAsset.GetComponent(type);
                }
                if (token is JObject o && o["$ref"] != null)
                {
                    var t = root.Find((string)o["$ref"]) ?? throw new InvalidOperationException("No object at " + o["$ref"]);
                    if (type == typeof(GameObject)) return t.gameObject;
                    return type == typeof(Object) || type == typeof(Transform) ? (object)t : t.GetComponent(type);
                }
                if (token is JObject a && a["$asset"] != null) return Load((string)a["$asset"], type);
                if (token is JObject inline && typeof(ScriptableObject).IsAssignableFrom(type))
                    return ReadAsset(inline, inline["$type"] != null ? TypeFinder.Find((string)inline["$type"]) : type, type.Name);
                if (token.Type == JTokenType.String) return Load((string)token, type);
                return null;
            }
            if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(type) && token is JObject ev)
            {
                var result = (UnityEngine.Events.UnityEventBase)Activator.CreateInstance(type, true);
                var args = type.GetMethod("Invoke").GetParameters().Select(a => a.ParameterType).ToArray();
                var call = args.Length == 0 ? typeof(UnityEngine.Events.UnityAction) : Type.GetType(typeof(UnityEngine.Events.UnityAction).FullName + "`" + args.Length).MakeGenericType(args);
                foreach (JObject c in ev["calls"] as JArray ?? new JArray())
                    result.persistent.Add(Delegate.CreateDelegate(call, Convert(c["target"], TypeFinder.Find((string)c["type"]), root), (string)c["method"]));
                return result;
            }
            if (type.IsArray && token is JArray arr)
            {
                var et = type.GetElementType();
                var result = Array.CreateInstance(et, arr.Count);
                for (int i = 0; i < arr.Count; i++) result.SetValue(Convert(arr[i], et, root), i);
                return result;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && token is JArray list)
            {
                var et = type.GetGenericArguments()[0];
                var result = (IList)Activator.CreateInstance(type);
                foreach (var e in list) result.Add(Convert(e, et, root));
                return result;
            }
            if (token is JObject obj && !type.IsPrimitive && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false)
                && type.Assembly != typeof(Object).Assembly)
            {
                var instance = type.GetConstructor(Members, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                Populate(instance, obj, root);
                return instance;
            }
            return token.ToObject(type, JsonSerializer.Create(JsonUtility.Settings));
        }
    }
}
