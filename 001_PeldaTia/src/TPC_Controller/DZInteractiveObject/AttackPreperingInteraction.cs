/*
 * Holds a character in the sword-ready pose before an attack. Starting it cancels weapon blocks,
 * running attacks and any other preparation on the master, then sets the preparing animation.
 * Breaking it plays the exit animation only if the pose was reached.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class AttackPreperingInteraction : Interaction
    {
        public MeleeWeapon MeleeWeapon { get { return _meleeWeapon; } }

        private MeleeWeapon _meleeWeapon;

        private bool _isReady;
        public bool IsReady { get { return _isReady; } }

        private float _timer;

        public AttackPreperingInteraction(InteractiveObject masterObject, MeleeWeapon submissiveObject) : base(masterObject, submissiveObject) 
        {
            _meleeWeapon = submissiveObject;
        }

        protected override void VirtualStart()
        {
            foreach (Interaction intr in MasterObject.ActiveInteractions)
            {
                if (intr is BlockInteraction)
                {
                    BlockInteraction blockInteraction = (BlockInteraction)intr;
                    if (blockInteraction.MeleeWeapon != null)
                    {
                        blockInteraction.Break();
                    }
                }


                if (intr is AttackInteraction)
                {
                    intr.Break();
                }

                // The comparison with this is needed because Interaction.Start registers the
                // interaction on the master before VirtualStart runs, so it appears in its own
                // list.
                if (intr is AttackPreperingInteraction && (AttackPreperingInteraction)intr != this)
                {
                    intr.Break();
                }
            }
            if (!(MasterObject is ITpcDataContainer)) { return; }
            
            ((ITpcDataContainer)MasterObject).Data.CurrentAnimationType = TPC_Animator.AnimationType.preparingAttackBySword;
            _isReady = true;
        }

        protected override void VirtualBreak()
        {
            // The early return only skips the animation, because the base class has already
            // unregistered the interaction.
            if (_isReady)
            {
                if (!(MasterObject is ITpcDataContainer)) { return; }

                ((ITpcDataContainer)MasterObject).Data.CurrentAnimationType = TPC_Animator.AnimationType.preparingAttackBySwordExit;
            }
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            _timer += deltaTime;
            // Only reached while _isReady is false, which happens when VirtualStart returned early
            // for a master without TPC data; after 0.2 s the flag is set.
            if (_timer > 0.2f && !_isReady)
            {
                _isReady = true;
                if (!(MasterObject is ITpcDataContainer)) { return; }

                ((ITpcDataContainer)MasterObject).Data.CurrentAnimationType = TPC_Animator.AnimationType.preparingAttackBySword;
            }
        }
    }
}
