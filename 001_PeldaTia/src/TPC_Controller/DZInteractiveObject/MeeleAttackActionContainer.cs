/*
 * Keeps one attack action for each attack role the controller offers: left, right, forward, kick,
 * block start and stop, and heavy-attack preparation start and stop. It also keeps the first
 * qualifying directional attack as AnyAttack. Actions arrive through AddTPCAction, both from the
 * controller's replay at registration and from later additions. A newer action of the same role
 * overwrites its slot. RemoveTPCAction clears every slot that holds the removed instance, and
 * actions whose type is not attack are ignored.
 */
using RootMotion.FinalIK;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class MeeleAttackActionContainer : ActionContainer
    {
        /// <summary>
        /// The first attack action whose type is not one of the six excluded ones. It is filled
        /// only while empty, so later qualifying actions do not replace it until it is removed.
        /// </summary>
        private TPCAbstractAction _anyAttack;

        private TPCAbstractAction _attackToLeft;
        private TPCAbstractAction _attackToRight;
        private TPCAbstractAction _attackToForward;
        private TPCAbstractAction _attackKick;
        private TPCAbstractAction _block;
        private TPCAbstractAction _blockStop;
        private TPCAbstractAction _startPrepering;
        private TPCAbstractAction _stopPrepering;

        public MeeleAttackActionContainer(Transform tpcController) : base(tpcController)
        {
        }

        public TPCAbstractAction AnyAttack
        {
            get { return _anyAttack; }
        }
        public TPCAbstractAction AttackToLeft
        {
            get { return _attackToLeft; }
        }
        public TPCAbstractAction AttackToRight
        {
            get { return _attackToRight; }
        }
        public TPCAbstractAction AttackToForward
        {
            get { return _attackToForward; }
        }
        public TPCAbstractAction AttackKick
        {
            get { return _attackKick; }
        }
        public TPCAbstractAction BlockStart
        {
            get { return _block; }
        }
        public TPCAbstractAction BlockStop
        {
            get { return _blockStop; }
        }
        public TPCAbstractAction StartPrepering
        {
            get { return _startPrepering; }
        }
        public TPCAbstractAction StopPrepering
        {
            get { return _stopPrepering; }
        }
        public override void AddTPCAction(TPCAbstractAction action)
        {
            if (action.ActionType == TPCActionTypes.attack)
            {
                // For example, adding toLeft and then toRight leaves AnyAttack on toLeft. Removing
                // toLeft empties the slot until the next qualifying action is added.
                if ((_anyAttack == null))
                    if ((action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.attackNormal
                        && (action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.startBlock
                        && (action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.stopBlock
                        && (action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.startPreperingHeavyAttack
                        && (action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.stopPreperingHeavyAttack
                        && (action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.kick)
                    _anyAttack = action;
                // Attack-type actions must be TPCActionAttack instances, since the result of the
                // as cast is dereferenced directly. attackNormal fills no named slot.
                switch ((action as TPCActionAttack).AttackType)
                {
                    case TPCActionAttack.AttackTypes.startBlock:
                        _block = action;
                        break;
                    case TPCActionAttack.AttackTypes.stopBlock:
                        _blockStop = action;
                        break;
                    case TPCActionAttack.AttackTypes.toForward:
                        _attackToForward = action;
                        break;
                    case TPCActionAttack.AttackTypes.toLeft:
                        _attackToLeft = action;
                        break;
                    case TPCActionAttack.AttackTypes.toRigth:
                        _attackToRight = action;
                        break;
                    case TPCActionAttack.AttackTypes.kick:
                        _attackKick = action;
                        break;
                    case TPCActionAttack.AttackTypes.startPreperingHeavyAttack:
                        _startPrepering = action;
                        break;
                    case TPCActionAttack.AttackTypes.stopPreperingHeavyAttack:
                        _stopPrepering = action;
                        break;
                }
            }
        }

        public override void RemoveTPCAction(TPCAbstractAction action)
        {
            // Each slot is checked on its own because one action can sit both in AnyAttack and in
            // a directional slot.
            if (_anyAttack == action)
                _anyAttack = null;

            if (_block == action)
                _block = null;
            if (_blockStop == action)
                _blockStop = null;

            if (_attackToLeft == action)
                _attackToLeft = null;
            if (_attackToRight == action)
                _attackToRight = null;
            if (_attackToForward == action)
                _attackToForward = null;
            if (_attackKick == action)
                _attackKick = null;

            if (_startPrepering == action)
                _startPrepering = null;
            if (_stopPrepering == action)
                _stopPrepering = null;
        }
    }
}
