/*
 * Switches the animator into the fighting walk style while the character holds a pistol, rifle,
 * rude or boxing animation type, and restores the normal style when the ability exits.
 */
using UnityEngine;

namespace TPC_Controller
{

    public class TPCAbilityFightingAnimationMode : TPCAbstractAbility
    {

        public TPCAbilityFightingAnimationMode(DataTPC data)
                    : base(data)
        {
        
        }

        protected override int Condition()
        {
            // Any other hold type returns 0, so no state flag is requested.
            if (_tpcData.HoldAnimationType == (int)EHoldAnimationType.Pistol
                || _tpcData.HoldAnimationType == (int)EHoldAnimationType.Rifle
                || _tpcData.HoldAnimationType == (int)EHoldAnimationType.Rude
                || _tpcData.HoldAnimationType == (int)EHoldAnimationType.Boxing)
            {
                return (int)EAStateFlag.ActionFlag;
            }
            return 0;
        }

        protected override void Start()
        {
            // Exit writes back the opposite values of these two parameters, WalkingStyle 0 and
            // TransAnimations true.
            _tpcData.Animator.SetFloat("WalkingStyle", 1);
            _tpcData.Animator.SetBool("TransAnimations", false);

        }

        protected override void Exit()
        {
            _tpcData.Animator.SetFloat("WalkingStyle", 0);
            _tpcData.Animator.SetBool("TransAnimations", true);

        }



        protected override void FixedUpdate(float deltaTime)
        {

        }
    }
}
