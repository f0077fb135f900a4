/*
 * Fades the full-body IK solver's position weight off during hits, kicks and boxing attacks and
 * back on otherwise. Start and every interaction added to or removed from the character recompute
 * a target weight from all active interactions, and each FixedUpdate moves the solver weight
 * toward that target.
 */
using System;
using RootMotion.FinalIK;
using UnityEngine;

namespace TPC_Controller
{
    public class FbbIkWeightResolver : TPCAbstractAbility
    {
        private FullBodyBipedIK fullBodyBipedIk;
        private float targetFBBKWeight = 1.0f;

        /// <summary>
        /// Throws ArgumentException unless the character's interactive object is an ITaker; the
        /// FullBodyBipedIK comes from its interaction system, and the handlers stay subscribed for
        /// the ability's lifetime.
        /// </summary>
        public FbbIkWeightResolver(DataTPC data) : base(data)
        {
            ITaker taker = _tpcData.TpcInteractiveObject as ITaker;
            if (taker == null)
                throw new ArgumentException("Ik controlling ability is attached to the character, that haven't any ik components");

            _tpcData.TpcInteractiveObject.OnAddActiveInteraction += OnAddInteraction;
            _tpcData.TpcInteractiveObject.OnRemoveActiveInteraction += OnRemoveInteraction;

            fullBodyBipedIk = taker.InteractionSystem.GetComponent<FullBodyBipedIK>();
        }

        protected override int Condition()
        {
            return (int)EAStateFlag.StandingFlag;
        }

        protected override void Start()
        {
            RecalcFBBKTargetWeight();
        }

        private void OnAddInteraction(DZInteractiveObject.Interaction intr)
        {
            RecalcFBBKTargetWeight();
        }

        protected override void FixedUpdate(float deltaTime)
        {
            base.FixedUpdate(deltaTime);

            // Eases toward the target at 2 units per second, so a full swing between 1 and 0 takes
            // half a second, e.g. 0.04 per 0.02 s step.
            fullBodyBipedIk.solver.IKPositionWeight = Mathf.MoveTowards(fullBodyBipedIk.solver.IKPositionWeight,
                targetFBBKWeight, deltaTime * 2.0f);

        }

        private void OnRemoveInteraction(DZInteractiveObject.Interaction intr)
        {
            RecalcFBBKTargetWeight();
        }

        private void RecalcFBBKTargetWeight()
        {

            // Any one match sets zero and returns, so order does not matter: this character being
            // the damaged side, any kick, or a non-kick attack or attack preparation while holding
            // with the boxing animation type. With no match the weight goes back to one.
            foreach (var intr in _tpcData.TpcInteractiveObject.ActiveInteractions)
            {
                if (intr is DZInteractiveObject.DamageInteraction && intr.SubmissiveObject == _tpcData.TpcInteractiveObject)
                {
                    targetFBBKWeight = 0.0f;
                    return;
                }
                if (intr is DZInteractiveObject.AttackInteraction &&
                    (intr as DZInteractiveObject.AttackInteraction).AttackType == TPCActionAttack.AttackTypes.kick)
                {
                    targetFBBKWeight = 0.0f;
                    return;
                }
                var attackInteraction = intr as DZInteractiveObject.AttackInteraction;
                if (attackInteraction != null && attackInteraction.AttackType != TPCActionAttack.AttackTypes.kick 
                    && _tpcData.HoldAnimationType == (int)EHoldAnimationType.Boxing)
                {
                    targetFBBKWeight = 0.0f;
                    return;
                }
                var prepAttack = intr as DZInteractiveObject.AttackPreperingInteraction;
                if (prepAttack != null 
                    && _tpcData.HoldAnimationType == (int)EHoldAnimationType.Boxing)
                {
                    targetFBBKWeight = 0.0f;
                    return;
                }
            }

            targetFBBKWeight = 1.0f;
        }
    }
}
