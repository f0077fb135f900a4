/*
 * Runs one melee strike by a character (master) with a MeleeWeapon (submissive). Starting it
 * cancels any attack preparation and weapon block on the master, scales the weapon's damage delay
 * and attack duration by the speed multiplier, and starts the matching animation. Each tick counts
 * both timers down. Late in the delay it raises a temporary block, so a hit on the attacker
 * cancels the strike. When the delay runs out and the block was not hit, the attacker turns to the
 * nearest visible living target in front and starts a DamageInteraction on it, and the attack
 * breaks itself once its duration is spent.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class AttackInteraction : Interaction
    {
        private float _powerMultiplier = 1f;
        public float PowerMultiplier { get { return _powerMultiplier; } set { _powerMultiplier = value;  } }
        private float _speedMultiplier = 1f;
        public float SpeedMultiplier { get { return _speedMultiplier; } set { _speedMultiplier = value; } }

        private MeleeWeapon _meleeWeapon;
        private TPCActionAttack.AttackTypes _attackType;
        private BlockInteraction _blockWithAttack;
        public MeleeWeapon MeleeWeapon { get { return _meleeWeapon; } }
        public TPCActionAttack.AttackTypes AttackType { get { return _attackType; } }
        private float _timeDamageDelay;
        public float TimeDamageDelay { get { return _timeDamageDelay; } }

        private float _timeAttackDuration;

        /// <summary>
        /// Set once the hit moment has been handled, so at most one hit happens per attack; it can
        /// also be set from outside.
        /// </summary>
        private bool _damageReciveComplited;
        public bool DamageReciveComplited { get { return _damageReciveComplited; } set { _damageReciveComplited = value; } }

        /// <summary>
        /// Set by OnBlockReaction when the temporary block takes a hit, and it makes the pending
        /// hit be skipped.
        /// </summary>
        private bool _blockDamaged;

        public AttackInteraction(InteractiveObject masterObject, MeleeWeapon submissiveObject, TPCActionAttack.AttackTypes attackType) : base(masterObject, submissiveObject)
        {
            _attackType = attackType;
            _meleeWeapon = submissiveObject;
        }

        protected override void VirtualStart()
        {
            _damageReciveComplited = false;
            // Dividing by the multiplier shortens the timings as it grows: DamageDelay 0.6 with
            // SpeedMultiplier 2 gives 0.3 before clamping. SpeedMultiplier must be set before
            // Start, since it is read only here.
            _timeDamageDelay = MathFunctions.WeaponAttackDelayClamper(_meleeWeapon.DamageDelay / _speedMultiplier);
            _timeAttackDuration = MathFunctions.WeaponAttackDurationClamper(_meleeWeapon.AttackDuration / _speedMultiplier);

            // ActiveInteractions returns a copy, so breaking interactions inside this loop does
            // not disturb the iteration. Only blocks that hold a weapon are cancelled.
            foreach(Interaction interaction in MasterObject.ActiveInteractions)
            {
                if(interaction is AttackPreperingInteraction)
                {
                    interaction.Break();
                }
                if(interaction is BlockInteraction)
                {
                    BlockInteraction blockInteraction = (BlockInteraction)interaction;
                    if (blockInteraction.MeleeWeapon != null)
                    {
                        blockInteraction.Break();
                    }
                }
            }

            if(!(MasterObject is ITpcDataContainer)) {  return; }
            ((ITpcDataContainer)MasterObject).Data.Animator.SetFloat("AttackSpeedMultiplier", 1f / _timeAttackDuration);
            SetAnimation();
        }

        private void SetAnimation()
        {
            if(!(MasterObject is ITpcDataContainer)) { return; }
            TPC_Animator.AnimationType animationType = TPC_Animator.AnimationType.attackBySwordToRight;
            
            switch (_attackType)
            {
                case TPCActionAttack.AttackTypes.toRigth:
                    animationType = TPC_Animator.AnimationType.attackBySwordToRight;
                    break;
                case TPCActionAttack.AttackTypes.toLeft:
                    animationType = TPC_Animator.AnimationType.attackBySwordToLeft;
                    break;
                case TPCActionAttack.AttackTypes.toForward:
                    animationType = TPC_Animator.AnimationType.attackBySwordToForward;
                    break;
                case TPCActionAttack.AttackTypes.kick:
                    animationType = TPC_Animator.AnimationType.attackKickByRightLeg;
                    break;
            }
            ITpcDataContainer tpcDataContainer = (ITpcDataContainer)MasterObject;

            // The CurrentAnimationType setter ignores an unchanged value, so repeating the same
            // strike first passes through none to make the animator receive the value again.
            if (tpcDataContainer.Data.CurrentAnimationType == animationType)
            {
                tpcDataContainer.Data.CurrentAnimationType = TPC_Animator.AnimationType.none;
            }

            tpcDataContainer.Data.CurrentAnimationType = animationType;
        }
        /// <summary>
        /// Creates the block at most once per attack and subscribes to its OnDamage, so a hit on
        /// the block ends this attack through OnBlockReaction.
        /// </summary>
        private void GenerateBock()
        {
            if (_blockWithAttack == null)
            {
                _blockWithAttack = new BlockInteraction(MasterObject, _meleeWeapon, false);
                _blockWithAttack.Start();
                _blockWithAttack.OnDamage += OnBlockReaction;
                _blockDamaged = false;
            }
        }

        /// <summary>
        /// Does nothing when no block exists, so it can run both from Update and from VirtualBreak.
        /// </summary>
        private void RemoveBlock()
        {
            if (_blockWithAttack != null)
            {
                _blockWithAttack.Break();
                _blockWithAttack.OnDamage -= OnBlockReaction;
                _blockWithAttack = null;
            }
        }

        private void OnBlockReaction()
        {
            _blockDamaged = true;
            Break();
        }

        protected override void VirtualBreak()
        {
            base.VirtualBreak();
            RemoveBlock();
        }

        /// <summary>
        /// The duration check runs first, so once the attack is over no block or hit is processed
        /// in that tick.
        /// </summary>
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            _timeAttackDuration -= deltaTime;
            if(_timeAttackDuration < 0) { Break(); return; }

            if (_timeDamageDelay > 0)
            {
                _timeDamageDelay -= deltaTime;
                // The countdown is compared with half of the weapon's unscaled DamageDelay. With
                // DamageDelay 0.6 and a 0.6 countdown, the block appears once less than 0.3 s
                // remain, and GenerateBock ignores later calls.
                if(_timeDamageDelay < _meleeWeapon.DamageDelay / 2)
                {
                    GenerateBock();
                }


                if (_timeDamageDelay <= 0 && !_damageReciveComplited)
                {
                    _damageReciveComplited = true;
                    RemoveBlock();
                    if(_blockDamaged) { return; }
                    Transform damageTarget = null;
                    damageTarget = GetClosestItemToDamage();

                    if (damageTarget != null)
                    {
                        Vector3 localPos = MasterObject.ObjTransform.InverseTransformPoint(damageTarget.position);
                        // Turns the master about its up axis to face the target, taking the side
                        // from local x: a target at local (1, 0, 1) gives +45 degrees and one at
                        // (-1, 0, 1) gives -45.
                        MasterObject.ObjTransform.Rotate(MasterObject.ObjTransform.up, Vector3.Angle(localPos.normalized, Vector3.forward) * (localPos.x > 0 ? 1 : -1), Space.World);

                        InteractiveObject submessive = InteractiveObject.Get(damageTarget);
                        if (submessive != null)
                        {
                            new DamageInteraction(this, CreatDamageParams(submessive), MasterObject, submessive).Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches colliders in a sphere one up-unit above the master, with radius AttackDistance
        /// times attackDistMultiplier. A candidate must carry TPC data, be alive, be neither the
        /// master nor the weapon, and have no Default-layer collider (mask 1) on the line between
        /// the two visible positions. Returns null when none qualifies.
        /// </summary>
        private Transform GetClosestItemToDamage(float attackDistMultiplier = 1f)
        {
            InteractiveObject closestMetObj = null;

            if (MasterObject == null || MasterObject.ObjTransform == null) { return null; }

            Collider[] attackZone = Physics.OverlapSphere(MasterObject.ObjTransform.position + MasterObject.ObjTransform.up, _meleeWeapon.AttackDistance * attackDistMultiplier);

            for (int i = 0; i < attackZone.Length; i++)
            {
                InteractiveObject intrObj = InteractiveObject.Get(attackZone[i].transform);

                if (!(intrObj is ITpcDataContainer)) { continue; }
                
                

                if (intrObj != null && intrObj.ObjTransform != null &&
                    intrObj.ObjTransform != MasterObject.ObjTransform &&
                    intrObj.ObjTransform != SubmissiveObject.ObjTransform &&
                    ((ITpcDataContainer)intrObj).Data.AbilityActiveData.IsAlive)
                {
                    if (Physics.Raycast(MasterObject.GetVisiblePos(), (intrObj.GetVisiblePos() - MasterObject.GetVisiblePos()).normalized, (intrObj.GetVisiblePos() - MasterObject.GetVisiblePos()).magnitude, 1))
                    {
                        continue;
                    }

                    Vector3 localPos = MasterObject.ObjTransform.InverseTransformPoint(intrObj.ObjTransform.position);

                    // Half-angle of the frontal cone. It widens to 40 degrees for targets less
                    // than 1 unit ahead in local z, where small sideways offsets give large
                    // angles.
                    float maxAngle = 20;

                    if(localPos.z < 1f) { maxAngle = 40f; }

                    if (Vector3.Angle(localPos.normalized, Vector3.forward) < maxAngle)
                    {
                        // The pick is replaced when there is none yet, when the candidate is not a
                        // dead ragdoll and is nearer, or when the current pick is a dead ragdoll.
                        // A living target therefore wins over a dead one at any distance.
                        if (!(closestMetObj is ITpcDataContainer) || 
                            (((ITpcDataContainer)intrObj).Data.CurrentRagdollState != DataTPC.RagdollState.dead && Vector3.Distance(intrObj.ObjTransform.position, MasterObject.ObjTransform.position) < Vector3.Distance(closestMetObj.ObjTransform.position, MasterObject.ObjTransform.position)) || 
                             ((ITpcDataContainer)closestMetObj).Data.CurrentRagdollState == DataTPC.RagdollState.dead)
                        {
                            closestMetObj = intrObj;
                        }
                    }
                }
            }
            if (closestMetObj == null) { return null; }

            return closestMetObj.ObjTransform;
        }

        /// <summary>
        /// Returns null for objects without TPC data. Damage and push are the weapon's values times
        /// PowerMultiplier, so AttackPower 10 at 1.5 gives 15. The hit point is the spine bone on
        /// humanoid rigs and the root position otherwise.
        /// </summary>
        private DamageParameters CreatDamageParams(InteractiveObject damagedObject)
        {
            if (!(damagedObject is ITpcDataContainer)) { return null; }

            ITpcDataContainer tpcDamagedObject = (ITpcDataContainer)damagedObject;

            Vector3 directionDamag = (damagedObject.ObjTransform.position - MasterObject.ObjTransform.position).normalized;
            Vector3 pointDamag = tpcDamagedObject.Data.Animator.isHuman ? tpcDamagedObject.Data.Animator.GetBoneTransform(HumanBodyBones.Spine).position : damagedObject.ObjTransform.position;

            DamageParameters par = new DamageParameters(MasterObject, _meleeWeapon.AttackPower * _powerMultiplier, directionDamag, pointDamag, _meleeWeapon.PushPower * _powerMultiplier);

            return par;
        }

        /// <summary>
        /// Looks ahead with a 1.3 times longer reach and returns the damage the target would take
        /// once each of its BlockInteractions has adjusted it, with the target given in human. It
        /// starts no interaction and returns null when nothing qualifies.
        /// </summary>
        public DamageParameters PredictDamageParams(out InteractiveObject human)
        {
            DamageParameters damageParams = null;
            human = null;
            Transform damageTarget = GetClosestItemToDamage(1.3f);

            if (damageTarget == null) { return null; }

            human = InteractiveObject.Get(damageTarget);
            damageParams = CreatDamageParams(human);

            if (damageParams == null) { return null; }

            foreach (Interaction intr in human.ActiveInteractions)
            {
                if (intr is BlockInteraction)
                {
                    ((BlockInteraction)intr).RecalculateDamag(damageParams);
                }
            }


            return damageParams;
        }
    }
}
