// Stand-in for the Unity engine (UnityEngine): Animator. Nothing is animated; it keeps its parameters, the
// state that Play names, and that state's normalized time as frames pass. States that a host adds
// carry their tag and StateMachineBehaviours, which hear OnStateExit/OnStateEnter when Play changes state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        Hips = 0, LeftUpperLeg = 1, RightUpperLeg = 2,
        Spine = 7, Chest = 8, Head = 10,
        LeftHand = 17, RightHand = 18
    }

    public class Avatar : Object
    {
        public bool isHuman { get; set; } = true;
    }

    public struct AnimatorStateInfo
    {
        internal int nameHash, tagHash;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) { return Animator.StringToHash(name) == nameHash || Animator.StringToHash(StripLayer(name)) == nameHash; }
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == tagHash; }
        static string StripLayer(string name) { int dot = name.LastIndexOf('.'); return dot >= 0 ? name.Substring(dot + 1) : name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly HashSet<int> triggers = new HashSet<int>();
        readonly Dictionary<HumanBodyBones, Transform> bonesByName = new Dictionary<HumanBodyBones, Transform>();
        readonly Dictionary<int, KeyValuePair<int, StateMachineBehaviour[]>> states = new Dictionary<int, KeyValuePair<int, StateMachineBehaviour[]>>();
        /// <summary>
        /// length starts at 1 second, where Unity uses the clip's length, so Tick adds dt * speed
        /// to normalizedTime; for example, 0.5 s at speed 2 adds 1.
        /// </summary>
        AnimatorStateInfo state = new AnimatorStateInfo { length = 1f };

        public bool applyRootMotion { get; set; }
        public Avatar avatar { get; set; }
        public bool isHuman { get { return avatar != null && avatar.isHuman; } }
        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return h;
            }
        }

        /// <summary>
        /// Any name is accepted and stored as a new parameter; Unity logs a warning when a
        /// parameter does not exist in the controller.
        /// </summary>
        public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { ints[id] = value; }
        public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return bools.TryGetValue(id, out var v) && v; }
        /// <summary>
        /// The trigger is only recorded: nothing here reads or resets it, whereas in Unity a
        /// transition that uses a trigger consumes it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(StringToHash(name)); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        /// <summary>
        /// layer is ignored, and the switch and the behaviour calls happen at once; in Unity a Play
        /// call takes effect on the animator's next update.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            var old = state;
            state.nameHash = StringToHash(stateName);
            state.normalizedTime = normalizedTime < 0 ? 0f : normalizedTime;
            state.tagHash = states.TryGetValue(state.nameHash, out var s) ? s.Key : 0;
            if (old.nameHash == state.nameHash) return;
            Send(old, b => b.OnStateExit(this, old, 0));
            Send(state, b => b.OnStateEnter(this, state, 0));
        }
        // The host's part, as the controller asset: a state's tag and its behaviours.
        public void AddState(string stateName, string tag, params StateMachineBehaviour[] behaviours)
        {
            states[StringToHash(stateName)] = new KeyValuePair<int, StateMachineBehaviour[]>(tag != null ? StringToHash(tag) : 0, behaviours);
        }
        void Send(AnimatorStateInfo info, Action<StateMachineBehaviour> message)
        {
            if (!states.TryGetValue(info.nameHash, out var s)) return;
            foreach (var b in s.Value)
                try { message(b); } catch (Exception e) { Engine.Report(e); }
        }
        /// <summary>
        /// layerIndex is ignored: every layer reports the one state that Play last set.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return state; }

        /// <summary>
        /// Bones are found by transform name under this object, not through the avatar's human
        /// mapping as in Unity, so a bone can be returned even when isHuman is false.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            if (bonesByName.TryGetValue(humanBoneId, out var t) && t != null) return t;
            return FindDeep(transform, "mixamorig:" + humanBoneId) ?? FindDeep(transform, humanBoneId.ToString());
        }
        static Transform FindDeep(Transform t, string name)
        {
            if (t.name == name) return t;
            foreach (Transform c in t) { var r = FindDeep(c, name); if (r != null) return r; }
            return null;
        }

        internal void Tick(float dt)
        {
            if (!enabled) return;
            state.normalizedTime += dt * speed / (state.length > 0 ? state.length : 1f);
        }
    }
}
