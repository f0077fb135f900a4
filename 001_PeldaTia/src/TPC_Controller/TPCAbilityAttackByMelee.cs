/*
 * Follows the character's interaction events to track which melee weapon it holds and which of its
 * own attacks is running. Condition reads the tracked weapon and the CanMeleeAttack flag, Start
 * and Exit offer and withdraw the one attack action, and its callback starts a new attack.
 */
using TPC_Controller.DZInteractiveObject;

namespace TPC_Controller
{
    /// <summary>
    /// Sword attack (AbilityTypes.attackByRightHandMeeleWeapon): while a melee weapon is held in the
    /// right or both hands and melee attacks are allowed, offers an attack action that starts an
    /// AttackInteraction with that weapon, unless an attack is already running.
    /// </summary>
    public class TPCAbilityAttackByMelee : TPCAbstractAbility
    {
        private TPCActionAttack _attackAction;
        private MeleeWeapon _weapon;
        private AttackInteraction _currentAttack;

        public TPCAbilityAttackByMelee(DataTPC data) : base(data)
        {
            _attackAction = new TPCActionAttack(OnAttackInput, TPCActionAttack.AttackTypes.toRigth);
            // The subscriptions are made once and never removed in this class, so the tracked
            // weapon and attack stay current even while the ability is inactive.
            _tpcData.TpcInteractiveObject.OnAddActiveInteraction += OnAddInteraction;
            _tpcData.TpcInteractiveObject.OnRemoveActiveInteraction += OnRemoveInteraction;
        }

        private void OnAddInteraction(Interaction intr)
        {
            HoldInteraction hold = intr as HoldInteraction;
            // Only this character's hold of a MeleeWeapon in the right hand or both hands sets the
            // weapon; a left-hand hold is ignored.
            if (hold != null && hold.MasterObject == _tpcData.TpcInteractiveObject && hold.SubmissiveObject is MeleeWeapon
                && (hold.TakingType == TakingTypes.inRightHand || hold.TakingType == TakingTypes.inBothHands))
                _weapon = (MeleeWeapon)hold.SubmissiveObject;

            if (intr is AttackInteraction && intr.MasterObject == _tpcData.TpcInteractiveObject)
                _currentAttack = (AttackInteraction)intr;
        }

        private void OnRemoveInteraction(Interaction intr)
        {
            // Any hold removal whose held object is the tracked weapon clears it, whoever held it
            // and in whichever hand.
            if (intr is HoldInteraction && intr.SubmissiveObject == _weapon)
                _weapon = null;
            if (intr == _currentAttack)
                _currentAttack = null;
        }

        protected override int Condition()
        {
            if (_weapon != null && _tpcData.AbilityActiveData.CanMeleeAttack)
                return (int)EAStateFlag.ActionFlag;
            return 0;
        }

        protected override void Start()
        {
            AddTPCAction(_attackAction);
        }

        protected override void Exit()
        {
            RemoveTPCAction(_attackAction);
        }

        private void OnAttackInput()
        {
            // One attack at a time: input is dropped until the removal event for the running
            // attack clears _currentAttack.
            if (_currentAttack != null || _weapon == null)
                return;
            new AttackInteraction(_tpcData.TpcInteractiveObject, _weapon, _attackAction.AttackType).Start();
        }
    }
}
