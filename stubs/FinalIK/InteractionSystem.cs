// Stand-in for RootMotion Final IK (RootMotion.FinalIK): the interaction system and its objects and targets.
// It records which effector interacts with which object and pins that effector's weights to 1 while it does;
// no pose is computed, so the reach is instant: the object's messages go out as the interaction starts.
// Effectors are any enum or int, keyed by their integer value (see FullBodyBipedIK.cs).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class InteractionSystem : MonoBehaviour
    {
        readonly Dictionary<int, InteractionObject> interactions = new Dictionary<int, InteractionObject>();

        // The IK on the same object, as the game expects (FbbIkWeightResolver looks it up there too).
        public FullBodyBipedIK ik
        {
            get { return GetComponent<FullBodyBipedIK>(); }
        }

        // Fails when the object has no target for the effector, or when the effector is busy and interrupt is false.
        public bool StartInteraction(IConvertible effector, InteractionObject interactionObject, bool interrupt)
        {
            int key = effector.ToInt32(null);
            if (interactionObject == null || !Array.Exists(interactionObject.GetTargets(), t => t.effectorType == key)) return false;
            if (!interrupt && interactions.TryGetValue(key, out var busy) && busy != null) return false;
            interactions[key] = interactionObject;
            SetWeights(effector, 1f);
            for (int i = 0; i < interactionObject.messageFunctions.Length; i++)
                interactionObject.messageRecipients[i].SendMessage(interactionObject.messageFunctions[i], null, SendMessageOptions.DontRequireReceiver);
            return true;
        }

        public bool StopInteraction(IConvertible effector)
        {
            if (!interactions.Remove(effector.ToInt32(null))) return false;
            SetWeights(effector, 0f);
            return true;
        }

        void SetWeights(IConvertible effector, float weight)
        {
            if (ik == null) return;
            var e = ik.solver.GetEffector(effector);
            e.positionWeight = weight;
            e.rotationWeight = weight;
        }
    }

    public class InteractionObject : MonoBehaviour
    {
        // Parent of the InteractionTargets; this transform unless set.
        public Transform targetsRoot;
        public Transform positionOffsetSpace;
        // Messages (function names, each to the recipient at the same index) sent when an interaction with this
        // object starts; set in the asset.
        public string[] messageFunctions = new string[0];
        public GameObject[] messageRecipients = new GameObject[0];

        void Awake()
        {
            if (targetsRoot == null) targetsRoot = transform;
        }

        public InteractionTarget[] GetTargets()
        {
            return (targetsRoot != null ? targetsRoot : transform).GetComponentsInChildren<InteractionTarget>();
        }
    }

    public class InteractionTarget : MonoBehaviour
    {
        // The effector this target is for, as the integer value of the game's FullBodyBipedEffector.
        public int effectorType;
    }
}
