/*
 * Represents an object held by a master and keeps the side effects of the hold in step with it.
 * VirtualStart ends the master's TakeInteraction for the same object and any hold of it with a
 * different taking type. It also attaches onBody items to the master and recomputes the taker's
 * hold animation. While the hold is active, Update regenerates a held melee weapon's block power.
 * VirtualBreak empties that power, queues the released hand effectors on the taker's StopStack and
 * recomputes the hold animation.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace TPC_Controller.DZInteractiveObject
{
    public class HoldInteraction : Interaction
    {
        #region Values
        private TakingTypes _takingType = TakingTypes.inRightHand;
        private HoldAnimationTypes _holdType;

        /// <summary>
        /// Null when the master is not an ITaker; hold animations and effector stops are then
        /// skipped.
        /// </summary>
        private ITaker taker;
        private MeleeWeapon _meleeWeapon;
        #endregion

        #region Link
        public HoldInteraction(TakingTypes takingType, InteractiveObject masterObject, TakebleObject submissiveObject, HoldAnimationTypes holdType) : base(masterObject, submissiveObject)
        {
            _takingType = takingType;
            _holdType = holdType;
            taker = masterObject as ITaker;
        }
        #endregion

        #region GetSet
        public TakingTypes TakingType
        {
            get { return _takingType; }
        }
        public HoldAnimationTypes HoldType
        {
            get { return _holdType; }
        }
        #endregion

        #region Invoke
        /// <summary>
        /// Queries the held object, not the holder. It scans intrObj's own interactions for a hold
        /// whose submissive is intrObj and returns the first match's type, or none when intrObj is
        /// null or nothing holds it.
        /// </summary>
        public static TakingTypes GetCurrentTakingType(InteractiveObject intrObj)
        {
            if (intrObj == null)
            {
                return TakingTypes.none;
            }

            foreach (Interaction item in intrObj.ActiveInteractions)
            {
                HoldInteraction hold = item as HoldInteraction;

                if (hold != null && item.SubmissiveObject == intrObj)
                {
                    return hold.TakingType;
                }
            }

            return TakingTypes.none;
        }        
        #endregion

        #region BaseOverrides
        protected override void VirtualStart()
        {
            _meleeWeapon = SubmissiveObject as MeleeWeapon;

            foreach (Interaction item in MasterObject.ActiveInteractions)
            {
                if (item is TakeInteraction && item.SubmissiveObject == SubmissiveObject)
                {
                    item.Break();
                }

                //Если пытается взять предмет который уже взят - обрываем захват
                if (item is HoldInteraction && item.SubmissiveObject == SubmissiveObject && (item as HoldInteraction).TakingType != TakingType)
                {
                    item.Break();
                }
            }

            if (TakingType == TakingTypes.none)
            {
                Break();
            }

            // onBody items are parented straight to the master at its origin instead of going to a
            // hand pivot.
            if (TakingType == TakingTypes.onBody)
            {
                SubmissiveObject.ObjTransform.parent = MasterObject.ObjTransform;
                SubmissiveObject.ObjTransform.localPosition = Vector3.zero;
                SubmissiveObject.ObjTransform.localRotation = default(Quaternion);
            }
            CalculateTargetHoldType();
        }

        protected override void VirtualBreak()
        {
            CalculateTargetHoldType();

            // Block power is emptied on release, so a weapon picked up again starts blocking from
            // zero and refills in Update.
            if (_meleeWeapon != null)
            {
                _meleeWeapon.CurrentBlockPower = 0;
            }

            if (taker != null)
            {
                // Stops the IK effectors of the hands this hold used; onBody, none and other types
                // push nothing.
                switch (_takingType)
                {
                    case TakingTypes.inRightHand:
                        taker.StopStack.Push(FullBodyBipedEffector.RightHand);
                        break;
                    case TakingTypes.inLeftHand:
                        taker.StopStack.Push(FullBodyBipedEffector.LeftHand);
                        break;
                    case TakingTypes.inBothHands:
                        taker.StopStack.Push(FullBodyBipedEffector.RightHand);
                        taker.StopStack.Push(FullBodyBipedEffector.LeftHand);
                        break;
                }
            }
        }
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            if (_meleeWeapon != null)
            {
                // Moves block power drained by BlockInteraction toward MaxBlockPower by the
                // regeneration step, never past the maximum.
                _meleeWeapon.CurrentBlockPower = Mathf.MoveTowards(_meleeWeapon.CurrentBlockPower, _meleeWeapon.MaxBlockPower, MathFunctions.WeaponBlockRegeneration(deltaTime, _meleeWeapon.MaxBlockPower));
            }
        }
        #endregion

        private void CalculateTargetHoldType()
        {
            if (taker == null)
            {
                return;
            }

            // Checks every hold on the master, and the last sword or spear hold in the list sets
            // the pose; with no sword or spear hold, the pose is neutral.
            HoldAnimationTypes newHoldAnim = HoldAnimationTypes.neutral;

            foreach (Interaction item in MasterObject.ActiveInteractions)
            {
                if (item is HoldInteraction)
                {
                    if ((item as HoldInteraction).HoldType == HoldAnimationTypes.oneHandSword 
                        || (item as HoldInteraction).HoldType == HoldAnimationTypes.twoHandSword 
                        || (item as HoldInteraction).HoldType == HoldAnimationTypes.OneHandSpear 
                        || (item as HoldInteraction).HoldType == HoldAnimationTypes.TwoHandSpear)
                    {
                        newHoldAnim = (item as HoldInteraction).HoldType;
                    }
                }
            }

            taker.SetHoldAnimation(newHoldAnim);
        }
    }
}
