/*
 * Keeps the current move, jump and two ragdoll-transition actions from the controller. Each one is
 * matched by its ActionType and cast to the expected class. A later action of the same type
 * replaces the stored one, and removing an action clears whichever slots hold it.
 */
using RootMotion.FinalIK;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class MoveActionContainer : ActionContainer
    {
        private TPCActionMoveInput _move;

        private TPCActionOnStartUniversal _jump;
        private TPCActionOnStartUniversal _ragdollToDead;
        private TPCActionOnStartUniversal _ragdollToStand;

        public MoveActionContainer(Transform tpcController) : base(tpcController)
        {
        }

        public TPCActionMoveInput Move
        {
            get { return _move; }
        }

        public TPCActionOnStartUniversal Jump
        {
            get { return _jump; }
        }

        public TPCActionOnStartUniversal RagdollToDead
        {
            get { return _ragdollToDead; }
        }

        public TPCActionOnStartUniversal RagdollToStand
        {
            get { return _ragdollToStand; }
        }

        public override void AddTPCAction(TPCAbstractAction action)
        {
            // An as cast yields null when the action's class does not match its type, which
            // empties that slot instead of throwing.
            if (action.ActionType == TPCActionTypes.move)
                _move = action as TPCActionMoveInput;

            if (action.ActionType == TPCActionTypes.inputJump)
                _jump = action as TPCActionOnStartUniversal;
            if (action.ActionType == TPCActionTypes.ragdollToDead)
                _ragdollToDead = action as TPCActionOnStartUniversal;
            if (action.ActionType == TPCActionTypes.ragdollToStand)
                _ragdollToStand = action as TPCActionOnStartUniversal;
        }

        public override void RemoveTPCAction(TPCAbstractAction action)
        {
            // Matching is by reference, so only the exact stored instance clears a slot.
            if (action == _move)
                _move = null;
            if (action == _jump)
                _jump = null;
            if (action == _ragdollToDead)
                _ragdollToDead = null;
            if (action == _ragdollToStand)
                _ragdollToStand = null;
        }
    }
}
