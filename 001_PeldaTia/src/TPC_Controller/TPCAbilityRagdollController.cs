/*
 * Offers one of two one-shot actions at a time: running ragdollToDead or ragdollToStand sets the
 * ragdoll state, the animation and the activator flags, then swaps itself for the other action.
 */
using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// Offers ragdollToDead while the character stands and ragdollToStand while it lies dead, and
    /// sets the ragdoll state, the death animation and the activators' flags when they run.
    /// </summary>
    public class TPCAbilityRagdollController : TPCAbstractAbility
    {
        private TPCActionOnStartUniversal _toDead;
        private TPCActionOnStartUniversal _toStand;

        public TPCAbilityRagdollController(DataTPC data) : base(data)
        {
            _toDead = new TPCActionOnStartUniversal(ToDead, TPCActionTypes.ragdollToDead);
            _toStand = new TPCActionOnStartUniversal(ToStand, TPCActionTypes.ragdollToStand);
        }

        protected override int Condition()
        {
            return (int)EAStateFlag.StandingFlag;
        }

        protected override void Start()
        {
            // Only the dead action is offered at first; ToDead and ToStand then keep swapping
            // which of the two is offered.
            AddTPCAction(_toDead);
        }

        private void ToDead()
        {
            // The dead state makes TPCAbilityMoveOnGround's Condition return 0, so that ability
            // exits and zeroes the velocity; clearing CanMeleeAttack likewise deactivates the
            // melee attack ability.
            _tpcData.CurrentRagdollState = DataTPC.RagdollState.dead;
            _tpcData.AbilityActiveData.IsAlive = false;
            _tpcData.AbilityActiveData.CanMeleeAttack = false;
            _tpcData.CurrentAnimationType = TPC_Animator.AnimationType.death;
            RemoveTPCAction(_toDead);
            AddTPCAction(_toStand);
        }

        private void ToStand()
        {
            _tpcData.CurrentRagdollState = DataTPC.RagdollState.standable;
            _tpcData.AbilityActiveData.IsAlive = true;
            _tpcData.AbilityActiveData.CanMeleeAttack = true;
            _tpcData.CurrentAnimationType = TPC_Animator.AnimationType.none;
            RemoveTPCAction(_toStand);
            AddTPCAction(_toDead);
        }
    }
}
