/*
 * Models a block made either with a melee weapon or with cloth armor; each constructor sets
 * exactly one of the two. The block cuts incoming damage and drives block animations on the
 * master's TPC data. DamageInteraction passes each hit through RecalculateDamag on every active
 * block of the victim. For a weapon block, VirtualStart sets the block pose and Update restores it
 * half a second after the master moves into an unrelated animation. VirtualBreak plays the block
 * exit unless a hit, attack or death animation is running. A TakeInteraction added on the master
 * ends a weapon block but not an armor block.
 */
using RootMotion.FinalIK;
using System;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class BlockInteraction : Interaction
    {
        #region Values
        private MeleeWeapon _meleeWeapon;
        private ClothArmor _clothArmor;

        /// <summary>
        /// Invoked for every hit that passes the weapon's block angle check.
        /// </summary>
        public Action OnDamage;
        /// <summary>
        /// Countdown in seconds; while it is positive, Update lowers it and calls SetAnimation once
        /// it reaches zero.
        /// </summary>
        private float _deleyForSetAnimation;
        /// <summary>
        /// Scales the weapon or armor block power used in RecalculateDamag; 1 leaves it unchanged.
        /// </summary>
        private float _multiplier = 1f;
        #endregion

        /// <summary>
        /// Only the weapon constructor can clear this flag; when it is false, no block, exit or
        /// reaction animation is written.
        /// </summary>
        private bool _animateble = true;
        #region Link
        public BlockInteraction(InteractiveObject masterObject, MeleeWeapon submissiveObject, bool animateble = true) : base(masterObject, submissiveObject)
        {
            _animateble = animateble;
            _meleeWeapon = submissiveObject;
        }
        public BlockInteraction(InteractiveObject masterObject, ClothArmor submissiveObject) : base(masterObject, submissiveObject)
        {
            _clothArmor = submissiveObject;
        }
        #endregion

        #region GetSet
        public MeleeWeapon MeleeWeapon { get { return _meleeWeapon; } }
        public ClothArmor ClothArmor { get { return _clothArmor; } }
        public float Multiplier { get { return _multiplier; } set { _multiplier = value; } }
        #endregion

        #region BaseOverrides
        protected override void VirtualStart()
        {
            if (_meleeWeapon != null)
            {
                SetAnimation();
            }
        }
        protected override void VirtualBreak()
        {
            base.VirtualBreak();

            if (!_animateble)
            {
                return;
            }

            ITpcDataContainer cont = MasterObject as ITpcDataContainer;
            if (cont == null)
            {
                return;
            }

            // A break never replaces a hit, attack or death animation that is already playing.
            if (cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.reciveDamage
                || cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.reciveBigDamage
                || cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.reciveMediumDamage
                || cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.attackBySwordToLeft
                || cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.attackBySwordToRight
                || cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.attackBySwordToForward
                || cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.preparingAttackBySword
                || cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.death)
            {
                return;
            }
            
            // When blockBySwordExit is already set, writing none first makes the next line a
            // change of value rather than a repeat of the current one. SetAnimation and OnBlockHit
            // use the same pattern.
            if (cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.blockBySwordExit)
            {                
                cont.Data.CurrentAnimationType = TPC_Animator.AnimationType.none;
            }
            
            cont.Data.CurrentAnimationType = TPC_Animator.AnimationType.blockBySwordExit;
        }
        #endregion

        private void SetAnimation()
        {
            if (!_animateble)
            {
                return;
            }

            ITpcDataContainer cont = MasterObject as ITpcDataContainer;
            if (cont == null)
            {
                return;
            }
            if (_meleeWeapon != null)
            {
                // A weapon with zero attack power uses the shield block pose; any other weapon
                // uses the sword block pose.
                if (_meleeWeapon.AttackPower == 0)
                {
                    if (cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.blockByShield)
                    {
                        cont.Data.CurrentAnimationType = TPC_Animator.AnimationType.none;
                    }
                    cont.Data.CurrentAnimationType = TPC_Animator.AnimationType.blockByShield;
                }
                else
                {
                    if (cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.blockBySword)
                    {
                        cont.Data.CurrentAnimationType = TPC_Animator.AnimationType.none;
                    }
                    cont.Data.CurrentAnimationType = TPC_Animator.AnimationType.blockBySword;
                }
            }
        }

        #region BaseOverride
        override protected void OnAddInteractionOnMaster(Interaction intr)
        {
            // Starting to take something ends a weapon block; an armor block stays.
            if (intr is TakeInteraction)
            {
                if (_clothArmor == null)
                {
                    Break();
                }
            }
        }
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            ITpcDataContainer cont = MasterObject as ITpcDataContainer;

            if (_meleeWeapon != null && cont != null)
            {
                // A re-apply is pending: count down and restore the block pose once the delay
                // expires.
                if (_deleyForSetAnimation > 0)
                {
                    _deleyForSetAnimation -= deltaTime;
                    if (_deleyForSetAnimation <= 0)
                    {
                        SetAnimation();
                    }
                }
                else
                {
                    // If the master has left the block pose for anything other than a hit or
                    // attack animation, SetAnimation is scheduled for 0.5 s later. During hits and
                    // attacks the delay stays at zero, so this check repeats every frame. For
                    // example, if the animation becomes none, blockBySword is written back after
                    // about 0.5 s of updates.
                    if (cont.Data.CurrentAnimationType != TPC_Animator.AnimationType.blockBySword &&
                        cont.Data.CurrentAnimationType != TPC_Animator.AnimationType.blockByShield &&
                        cont.Data.CurrentAnimationType != TPC_Animator.AnimationType.reciveDamage &&
                        cont.Data.CurrentAnimationType != TPC_Animator.AnimationType.reciveMediumDamage &&
                        cont.Data.CurrentAnimationType != TPC_Animator.AnimationType.reciveBigDamage &&
                        cont.Data.CurrentAnimationType != TPC_Animator.AnimationType.attackBySwordToLeft &&
                        cont.Data.CurrentAnimationType != TPC_Animator.AnimationType.attackBySwordToRight &&
                        cont.Data.CurrentAnimationType != TPC_Animator.AnimationType.attackBySwordToForward &&
                        cont.Data.CurrentAnimationType != TPC_Animator.AnimationType.preparingAttackBySword)
                    {
                        _deleyForSetAnimation = 0.5f;
                    }
                    else
                    {
                        _deleyForSetAnimation = 0;
                    }
                }
            }
        }
        #endregion

        #region Invoke
        public void RecalculateDamag(DamageParameters damag)
        {
            // Only weapon blocks depend on direction. The hit vector is compared with the master's
            // backward direction, and a hit more than BlockAngle degrees off is left unchanged
            // with no OnDamage call. With BlockAngle 30, a hit 45° off passes straight through.
            if (_meleeWeapon != null && Vector3.Angle(damag.Vector, -MasterObject.ObjTransform.forward) > _meleeWeapon.BlockAngle)
            {
                return;
            }

            // Kept before any reduction, so the weapon's block power is drained by the full
            // incoming damage.
            float lastDamage = damag.ValueDamag;

            if (_clothArmor != null)
            {
                damag.ValueDamag = MathFunctions.ArmorRecalculateDamageValue(damag.ValueDamag, _clothArmor.BlockPower * _multiplier);
                // Push is cut by half the scaled armor power and may go below zero; with
                // BlockPower 2 and multiplier 1, it drops by 1.
                damag.ValuePush -= (_clothArmor.BlockPower * _multiplier / 2f);
            }

            if (_meleeWeapon != null)
            {
                damag.ValueDamag = MathFunctions.WeaponRecalculateDamageValue(damag.ValueDamag, _meleeWeapon.CurrentBlockPower * _multiplier);
                // HoldInteraction refills CurrentBlockPower toward MaxBlockPower while the weapon
                // is held.
                _meleeWeapon.CurrentBlockPower -= lastDamage;
            }

            if (OnDamage != null)
            {
                OnDamage();
            }

            // Damage of zero or less after the block counts as a fully blocked hit.
            if (damag.ValueDamag <= 0)
            {
                OnBlockHit();
            }
        }
        private void OnBlockHit()
        {
            if (MeleeWeapon == null || !_animateble)
            {
                return;
            }

            ITpcDataContainer cont = MasterObject as ITpcDataContainer;
            if (cont == null)
            {
                return;
            }            

            if(cont.Data.CurrentAnimationType == TPC_Animator.AnimationType.blockBySwordReaction)
            {
                cont.Data.CurrentAnimationType = TPC_Animator.AnimationType.none;
            }

            cont.Data.CurrentAnimationType = TPC_Animator.AnimationType.blockBySwordReaction;
        }
        #endregion
    }
}
