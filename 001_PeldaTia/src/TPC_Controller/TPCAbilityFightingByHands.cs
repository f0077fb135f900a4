/*
 * Gives a melee-capable character a kick with a three-second cooldown. While active, it tracks the
 * character's current attack, attack preparation and falling damage through interaction events.
 * Each FixedUpdate offers a kick action only when none of these is present and the cooldown has
 * passed, and withdraws it otherwise. Choosing the action starts a kick-type AttackInteraction
 * with a weapon built on the spot.
 */
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller
{
    public class TPCAbilityFightingByHands : TPCAbstractAbility
    {
        private TPCActionAttack attackByKickAction;
        private AttackInteraction currentAttackInteraction;
        private AttackPreperingInteraction currentPreparingAttackInter;
        private DamageInteraction currentDamageInteraction;
        private float nextTimeKickActivate;

        public TPCAbilityFightingByHands(DataTPC data)
            : base(data)
        {
        }

        protected override int Condition()
        {
            if (_tpcData.AbilityActiveData.CanMeleeAttack)
                return (int)EAStateFlag.ActionFlag;

            return 0;
        }


        protected override void Start()
        {
            // These handlers are added in Start and removed in Exit, so tracking runs only while
            // the ability is active; the replay catches interactions already running.
            _tpcData.TpcInteractiveObject.OnAddActiveInteraction += OnAddActiveInteraction;
            _tpcData.TpcInteractiveObject.OnRemoveActiveInteraction += OnRemoveActiveInteraction;

            foreach (var interaction in _tpcData.TpcInteractiveObject.ActiveInteractions)
            {
                OnAddActiveInteraction(interaction);
            }
        }

        protected override void Exit()
        {
            _tpcData.TpcInteractiveObject.OnAddActiveInteraction -= OnAddActiveInteraction;
            _tpcData.TpcInteractiveObject.OnRemoveActiveInteraction -= OnRemoveActiveInteraction;

            if (attackByKickAction != null)
                RemoveTPCAction(attackByKickAction);
            attackByKickAction = null;

            currentAttackInteraction = null;
            currentPreparingAttackInter = null;
            currentDamageInteraction = null;
        }

        private void OnAddActiveInteraction(Interaction intr)
        {
            if (intr is AttackInteraction)
                currentAttackInteraction = intr as AttackInteraction;
            if (intr is AttackPreperingInteraction)
                currentPreparingAttackInter = intr as AttackPreperingInteraction;

            var dmgIntr = intr as DamageInteraction;
            if (dmgIntr != null)
            {
                // Only falling damage taken by this character counts; damage where another object
                // is the submissive side is ignored.
                if (dmgIntr.SubmissiveObject  == _tpcData.TpcInteractiveObject
                    && dmgIntr.InFalling)
                {
                    currentDamageInteraction = dmgIntr;
                }
            }
        }

        private void OnRemoveActiveInteraction(Interaction intr)
        {
            if (intr == currentAttackInteraction)
                currentAttackInteraction = null;
            if (intr == currentPreparingAttackInter)
                currentPreparingAttackInter = null;
            if (intr == currentDamageInteraction)
                currentDamageInteraction = null;

        }
 
        protected override void FixedUpdate(float deltaTime)
        {
            if (currentAttackInteraction == null && currentPreparingAttackInter == null && currentDamageInteraction == null)
            {
                // nextTimeKickActivate starts at zero, so the first kick is offered at once; after
                // a kick at Time.time 10 the next one is offered once time passes 13.
                if (attackByKickAction == null && nextTimeKickActivate < Time.time)
                {
                    attackByKickAction = new TPCActionAttack(OnAttackKickInput, TPCActionAttack.AttackTypes.kick);
                    AddTPCAction(attackByKickAction);
                }
            }
            else
            {
                if (attackByKickAction != null)
                {
                    RemoveTPCAction(attackByKickAction);
                    attackByKickAction = null;
                }
            }
        }

        private void OnAttackKickInput()
        {
            // The action is withdrawn before the attack starts so it cannot be chosen twice;
            // FixedUpdate offers a new one after the cooldown.
            if (attackByKickAction != null)
            {
                RemoveTPCAction(attackByKickAction);
                attackByKickAction = null;
            }

            nextTimeKickActivate = Time.time + 3f;
            // A fresh MeleeWeapon with fixed parameters is created for each kick, so kick stats
            // are set here rather than by any held weapon.
            new AttackInteraction(_tpcData.TpcInteractiveObject,
                new MeleeWeapon(1.5f, 0f, 1f, 0.5f,
                    0f, 0f, null, 1f),
                TPCActionAttack.AttackTypes.kick).Start();
        }



    }
}
