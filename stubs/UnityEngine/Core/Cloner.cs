// Stand-in for the Unity engine: what Object.Instantiate does. A GameObject is cloned with its whole tree;
// references inside the tree are pointed at the clones, other references are kept; Awake and OnEnable run
// once every field is in place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        public static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                var copy = original.CopyWithNewId();
                var map = new Dictionary<Object, Object> { [original] = copy };
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) ScriptableObject.Enable(so);
                return copy;
            }
            Engine.Suspend();
            GameObject clone;
            var pairs = new Dictionary<Object, Object>();
            try
            {
                clone = CloneTree(go, pairs);
                foreach (var pair in pairs.ToList())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, pairs);
                clone.transform.parentT = null; // the copied link still names the original's parent, which does not list the clone
                clone.name = go.name + "(Clone)";
                var t = clone.transform;
                if (parent == null || worldPositionStays) { t.position = go.transform.position; t.rotation = go.transform.rotation; }
                if (parent != null) t.SetParent(parent, worldPositionStays);
                if (parent != null && !worldPositionStays) { t.localPosition = go.transform.localPosition; t.localRotation = go.transform.localRotation; }
            }
            finally { Engine.Resume(); }
            return original is GameObject ? clone : pairs[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag; copy.layer = source.layer;
            if (!source.activeSelf) copy.SetActive(false);
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AddCreated(nc, false);
                map[c] = nc;
            }
            foreach (Transform child in source.transform)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(copy.transform, false);
                cc.transform.localPosition = child.localPosition;
                cc.transform.localRotation = child.localRotation;
                cc.transform.localScale = child.localScale;
            }
            return copy;
        }

        // Unity's serializer never leaves a serialized field of a class, string, array or list null.
        public static void FillSerializedDefaults(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in JsonUtility.SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                var t = f.FieldType;
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : null;
                if (v == null && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    v = Activator.CreateInstance(t, true);
                    if (!(v is IList) && !(v is UnityEventBase)) FillSerializedDefaults(v, depth + 1);
                }
                if (v != null) f.SetValue(target, v);
            }
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b) ((Behaviour)target).enabled = b.enabled;
            for (var t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    bool engineField = t.Assembly == EngineAssembly;
                    if (!engineField && !JsonUtility.IsSerializedField(f)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null stays null in the clone here, whereas Unity's Instantiate copies through
                // its serializer, which gives a null serialized field of a serializable class,
                // string, array or list an empty instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return v;
                case UnityEventBase e: return e.CopyFor(o => map.TryGetValue(o, out var m) ? m : o);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
                    return nl;
            }
            // The copy takes the value's runtime type, so a derived instance stays derived.
            // Unity's default serializer instead writes a [Serializable] class field by its
            // declared type, so there the fields only the derived class has are lost.
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || depth > 10 || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == EngineAssembly) return v;
            var copy = type.IsValueType ? v : type.GetConstructor(Declared, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in JsonUtility.SerializedFields(type)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
