/*
 * Base for objects a character can pick up, hold or wear. Each TakeInteractionBuilder under the
 * object is bound to it. ChecPosibleToTake picks the builder whose source taking type matches the
 * current hold and whose target type matches the request, and remembers it for
 * StartTakeInteraction. Adding or removing hold or take interactions toggles physics: while held,
 * rigidbodies are kinematic and colliders are off. On release physics comes back and the object is
 * unparented on the next Update. Starting a take also breaks the taker's clashing holds and queues
 * their hand effectors for release.
 */
using RootMotion.FinalIK;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class TakebleObject : InteractiveObject
    {
        private HoldAnimationTypes _holdAnimationType;
        /// <summary>
        /// Set when physics is switched back on. The next Update then unparents the object.
        /// </summary>
        private bool _detachObjectInNextUpdate;

        /// <summary>
        /// The builder chosen by the latest successful ChecPosibleToTake. StartTakeInteraction
        /// calls that check just before it starts this builder.
        /// </summary>
        private TakeInteractionBuilder _lastTakeInteractionBuilder;

        private bool _physicEnebled = true;

        public TakebleObject(Transform takebleObjectTransform) : base(takebleObjectTransform)
        {
            if (ObjTransform == null)
                return;
            foreach (TakeInteractionBuilder builder in ObjTransform.GetComponentsInChildren<TakeInteractionBuilder>())
                builder.Init(this);
        }

        private bool PhysicEnebled
        {
            get { return _physicEnebled; }
            set
            {
                // The work runs only on a change of state, so repeated RecalcPhysic calls with the
                // same result do nothing to the components.
                if (_physicEnebled != value)
                {
                    foreach (Rigidbody rigidbody in ObjTransform.GetComponentsInChildren<Rigidbody>())
                    {
                        rigidbody.isKinematic = !value;
                        rigidbody.velocity = Vector3.zero;
                        rigidbody.angularVelocity = Vector3.zero;
                    }
                    foreach (Collider coll in ObjTransform.GetComponentsInChildren<Collider>())
                    {
                        if (value)
                        {
                            // Before a collider is re-enabled, it is told to ignore every collider
                            // on a non-zero layer inside a box around the object's position. The
                            // half-extents of one give a 2 by 2 by 2 unit box.
                            Collider[] nears = Physics.OverlapBox(ObjTransform.position, Vector3.one);
                            foreach (Collider near in nears)
                            {
                                if (near.gameObject.layer == 0)
                                    continue;
                                Physics.IgnoreCollision(near, coll, true);
                            }
                        }

                        coll.enabled = value;
                    }
                    if (value)
                    {
                        // Moves the IK target roots back under the object before it is detached
                        // from its holder.
                        foreach (InteractionObject io in ObjTransform.GetComponentsInChildren<InteractionObject>())
                            io.targetsRoot.SetParent(ObjTransform);
                        _detachObjectInNextUpdate = true;
                    }
                    else _detachObjectInNextUpdate = false;
                }
                _physicEnebled = value;
            }
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if (_detachObjectInNextUpdate)
            {
                // Passing true keeps the world pose, so the object stays where it was when
                // released.
                ObjTransform.SetParent(null, true);
                _detachObjectInNextUpdate = false;
            }
        }

        /// <summary>
        /// Fails if any active interaction belongs to another master. The current taking type comes
        /// from the last hold found, or none if there is no hold. An object that is not held must
        /// be within 8 units of the taker. For example, an unheld object 10 units away returns
        /// false, and an object in this taker's left hand only matches builders whose
        /// AvalibleFromTakingType is inLeftHand.
        /// </summary>
        public bool ChecPosibleToTake(ITaker taker, TakingTypes type)
        {
            TakingTypes curType = TakingTypes.none;
            foreach (Interaction interaction in ActiveInteractions)
            {
                if (interaction.MasterObject != taker)
                    return false;
                if (interaction is HoldInteraction)
                    curType = (interaction as HoldInteraction).TakingType;
            }
            if (curType == TakingTypes.none && Vector3.Distance(ObjTransform.position, taker.InteractiveObject.ObjTransform.position) > 8)
                return false;

            foreach (TakeInteractionBuilder builder in ObjTransform.GetComponentsInChildren<TakeInteractionBuilder>())
            {
                if (builder.AvalibleFromTakingType == curType && builder.TakingType == type)
                {
                    _lastTakeInteractionBuilder = builder;
                    return true;
                }
            }
            return false;
        }

        public bool StartTakeInteraction(ITaker taker, TakingTypes type, bool initMode = false)
        {
            // With type none in init mode, the first builder of type none is started directly. If
            // no such builder exists, this object's holds are broken instead. Both paths return
            // true without the range or ownership checks.
            if (type == TakingTypes.none && initMode)
            {
                foreach (TakeInteractionBuilder builder in ObjTransform.GetComponentsInChildren<TakeInteractionBuilder>())
                {
                    if (builder.TakingType == TakingTypes.none)
                    {
                        builder.StartInteraction(taker, initMode);
                        return true;
                    }
                }
                foreach (Interaction inter in ActiveInteractions)
                    if (inter is HoldInteraction && inter.SubmissiveObject == this)
                        inter.Break();
                return true;
            }
            else if (!ChecPosibleToTake(taker, type))
                return false;
            // Each hold the taker already masters is checked for a clash before the new
            // interaction starts.
            foreach (Interaction inter in taker.InteractiveObject.ActiveInteractions)
            {
                HoldInteraction holding = inter as HoldInteraction;
                if (holding != null && holding.MasterObject == taker)
                    StopConcurentBodyEffectors(holding, type, taker);
            }
            _lastTakeInteractionBuilder.StartInteraction(taker, initMode);
            return true;
        }

        public override void AddActiveInteraction(Interaction interaction)
        {
            base.AddActiveInteraction(interaction);
            if (interaction is HoldInteraction && interaction.SubmissiveObject == this)
                RecalcPhysic();
        }

        /// <summary>
        /// When a hold on this object ends, physics is recalculated and then the first take
        /// interaction on the object is broken.
        /// </summary>
        public override void RemoveActiveInteraction(Interaction interaction)
        {
            base.RemoveActiveInteraction(interaction);
            if (interaction is HoldInteraction && interaction.SubmissiveObject == this)
            {
                RecalcPhysic();
                foreach (Interaction inter in ActiveInteractions)
                    if (inter is TakeInteraction && (inter as TakeInteraction).SubmissiveObject == this)
                    {
                        (inter as TakeInteraction).Break();
                        return;
                    }
            }
        }

        /// <summary>
        /// Physics stays off while any hold or take interaction with this object as submissive is
        /// active.
        /// </summary>
        private void RecalcPhysic()
        {
            bool active = false;
            foreach (Interaction intr in ActiveInteractions)
                if ((intr is HoldInteraction || intr is TakeInteraction) && intr.SubmissiveObject == this)
                {
                    active = true;
                    break;
                }
            PhysicEnebled = !active;
        }

        private void StopConcurentBodyEffectors(HoldInteraction otherHolding, TakingTypes takingType, ITaker taker)
        {
            // IsCompetitiv decides whether the two types clash. inBothHands pushes left and then
            // right, so Human releases the right hand first. Other clashing types queue no
            // effector but are still broken.
            if (takingType.IsCompetitiv(otherHolding.TakingType))
            {
                switch (otherHolding.TakingType)
                {
                    case TakingTypes.inBothHands:
                        taker.StopStack.Push(FullBodyBipedEffector.LeftHand);
                        taker.StopStack.Push(FullBodyBipedEffector.RightHand);
                        break;
                    case TakingTypes.inLeftHand:
                        taker.StopStack.Push(FullBodyBipedEffector.LeftHand);
                        break;
                    case TakingTypes.inRightHand:
                        taker.StopStack.Push(FullBodyBipedEffector.RightHand);
                        break;
                }
                otherHolding.Break();
            }
        }
    }
}
