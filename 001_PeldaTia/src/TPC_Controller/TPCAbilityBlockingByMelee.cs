/*
 * Lets a character raise a block with the strongest melee weapon held in a hand. Interaction add
 * and remove events track the chosen weapon and the current block, attack and falling-damage
 * interactions. Each FixedUpdate either cancels blocking while an attack or such damage is active,
 * or offers start-block and stop-block actions through AddTPCAction. Their callbacks, BlockStart
 * and BlockStop, create or break the BlockInteraction. currentBlockInteraction is cleared only
 * when that interaction's removal is reported.
 */
using RootMotion.FinalIK;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller
{
    public class  TPCAbilityBlockingByMelee : TPCAbstractAbility
    {

        TPCActionAttack blockStartAction;
        TPCActionAttack blockStopAction;

        MeleeWeapon weaponForBlock;
        BlockInteraction currentBlockInteraction;

        Interaction currentDamageInteraction;
        Interaction currentAttackInteraction;

        /// <summary>
        /// Subscribes once in the constructor, so tracking continues while the ability is inactive
        /// too.
        /// </summary>
        public TPCAbilityBlockingByMelee(DataTPC data) : base(data)
        {
            _tpcData.TpcInteractiveObject.OnAddActiveInteraction += OnAddInteraction;
            _tpcData.TpcInteractiveObject.OnRemoveActiveInteraction += OnRemoveInteraction;
        }

        void OnAddInteraction(Interaction intr)
        {
            HoldInteraction holdIntr = intr as HoldInteraction;
            if (holdIntr != null &&
                (holdIntr.TakingType == TakingTypes.inBothHands || holdIntr.TakingType == TakingTypes.inRightHand ||
                 holdIntr.TakingType == TakingTypes.inLeftHand))
                if (holdIntr.SubmissiveObject is MeleeWeapon)
                {
                    // Among weapons held in one or both hands, the highest MaxBlockPower wins;
                    // equal power keeps the first found.
                    if (weaponForBlock == null)
                        weaponForBlock = (MeleeWeapon) holdIntr.SubmissiveObject;
                    else if (((MeleeWeapon) holdIntr.SubmissiveObject).MaxBlockPower > weaponForBlock.MaxBlockPower)
                        weaponForBlock = (MeleeWeapon) holdIntr.SubmissiveObject;
                }

            DamageInteraction damageIntr = intr as DamageInteraction;
            if (damageIntr != null)
            {
                // Only damage flagged InFalling suppresses blocking.
                if (damageIntr.InFalling)
                    currentDamageInteraction = damageIntr;
            }

            if (intr is AttackInteraction || intr is AttackPreperingInteraction)
                currentAttackInteraction = intr;
         
        }

        void OnRemoveInteraction(Interaction intr)
        {
            HoldInteraction holdIntr = intr as HoldInteraction;
            if (holdIntr != null &&
                (holdIntr.TakingType == TakingTypes.inBothHands || holdIntr.TakingType == TakingTypes.inRightHand ||
                 holdIntr.TakingType == TakingTypes.inLeftHand))
                if (weaponForBlock == holdIntr.SubmissiveObject )
                {
                    // The strongest weapon still held takes its place.
                    weaponForBlock = null;
                    foreach (var interaction in _tpcData.TpcInteractiveObject.ActiveInteractions)
                    {
                        OnAddInteraction(interaction);
                    }
                }

            if (intr == currentBlockInteraction)
                currentBlockInteraction = null;
            if (intr == currentAttackInteraction)
                currentAttackInteraction = null;

            if (intr == currentDamageInteraction)
                currentDamageInteraction = null;
        }


        protected override int Condition()
        {
            return (int)EAStateFlag.StandingFlag;
        }

        protected override void Start()
        {
            // Exit has withdrawn the actions; their references are reset, then active interactions
            // are replayed so weapons held before activation count.
            blockStartAction = null;
            blockStopAction = null;
            currentDamageInteraction = null;
            currentAttackInteraction = null;

            foreach (var interaction in _tpcData.TpcInteractiveObject.ActiveInteractions)
            {
                OnAddInteraction(interaction);
            }
        }

        protected override void Exit()
        {
            // Leaving the ability breaks any block in progress and withdraws the offered actions.
            ClearAll();
            if (blockStopAction != null)
            {
                RemoveTPCAction(blockStopAction);
                blockStopAction = null;
            }
        }

        protected override void FixedUpdate(float deltaTime)
        {
            if (currentDamageInteraction != null || currentAttackInteraction != null)
            {
                ClearAll();
            }
            else
                GenerateBlockAction();
        }

        void ClearAll()
        {
            if (blockStartAction != null)
            {
                RemoveTPCAction(blockStartAction);
                blockStartAction = null;
            }
            if (currentBlockInteraction != null)
                currentBlockInteraction.Break();
        }

        /// <summary>
        /// While blocking, the stop action is offered and the start action withdrawn; otherwise the
        /// stop action is withdrawn. A start action is then offered whenever a block weapon exists
        /// and none is pending, and withdrawn while no block weapon is left.
        /// </summary>
        void GenerateBlockAction()
        {
            if (currentBlockInteraction != null)
            {
                if (blockStartAction != null)
                {
                    RemoveTPCAction(blockStartAction);
                    blockStartAction = null;
                }

                if (blockStopAction == null)
                {
                    blockStopAction = new TPCActionAttack(BlockStop ,TPCActionAttack.AttackTypes.stopBlock);
                    AddTPCAction(blockStopAction);
                }
            }
            else
            {
                if (blockStopAction != null)
                {
                    RemoveTPCAction(blockStopAction);
                    blockStopAction = null;
                }
            }
            
            if (weaponForBlock != null && blockStartAction == null)
            {
                blockStartAction = new TPCActionAttack(BlockStart, TPCActionAttack.AttackTypes.startBlock);
                AddTPCAction(blockStartAction);
            }
            else if (weaponForBlock == null && blockStartAction != null)
            {
                RemoveTPCAction(blockStartAction);
                blockStartAction = null;
            }
        }

        void BlockStart()
        {
            // Ignored while already blocking or attacking, so repeated input cannot stack blocks, and
            // with no weapon left to block with.
            if (currentBlockInteraction != null || currentAttackInteraction != null || weaponForBlock == null)
                return;

            currentBlockInteraction = new BlockInteraction(_tpcData.TpcInteractiveObject, 
                weaponForBlock,true);
            currentBlockInteraction.Start();
            
        }

        void BlockStop()
        {
            if (currentBlockInteraction != null)
                currentBlockInteraction.Break();
        }
    }
}
