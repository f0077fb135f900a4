using System.Collections.Generic;

namespace TPC_Controller
{
    /// <summary>
    /// The root ability (AbilityTypes.manager): runs the character's abilities in their order and
    /// hands their actions on to the TPCController.
    /// </summary>
    public class TPCAbilityManager : TPCAbstractAbility
    {
        private List<TPCAbstractAbility> _abilities;

        public TPCAbilityManager(DataTPC data, List<TPCAbstractAbility> abilities) : base(data)
        {
            _abilities = abilities;
        }

        protected override int Condition()
        {
            return (int)EAStateFlag.StandingFlag;
        }

        protected override void Start()
        {
            foreach (TPCAbstractAbility ability in _abilities)
            {
                ability.OnActionAddedDelegate = AddTPCAction;
                ability.OnActionRemovedDelegate = RemoveTPCAction;
            }
        }

        protected override void FixedUpdate(float deltaTime)
        {
            foreach (TPCAbstractAbility ability in _abilities)
                ability.OnFixedUpdate(deltaTime);
        }
    }
}
