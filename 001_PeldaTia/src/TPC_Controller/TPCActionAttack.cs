/*
 * An attack action holds a fixed AttackTypes value and a callback. Every instance reports
 * TPCActionTypes.attack, and StartAction ignores its args and just runs the callback.
 */
using System;

namespace TPC_Controller
{
    /// <summary>
    /// An attack or block action; starting it calls back the ability that offered it.
    /// </summary>
    public class TPCActionAttack : TPCAbstractAction
    {
        public enum AttackTypes
        {
            attackNormal,
            toLeft,
            toRigth,
            toForward,
            kick,
            startBlock,
            stopBlock,
            startPreperingHeavyAttack,
            stopPreperingHeavyAttack
        }

        private Action _onStart;
        private AttackTypes _attackType;

        public TPCActionAttack(Action onStart, AttackTypes attackType) : base(TPCActionTypes.attack)
        {
            _onStart = onStart;
            _attackType = attackType;
        }

        public AttackTypes AttackType
        {
            get { return _attackType; }
        }

        public override void StartAction(object args = null)
        {
            // Throws a NullReferenceException if the constructor was given a null callback.
            _onStart();
        }
    }
}
