using System.Collections.Generic;
using UnityEngine;

namespace TPC_Controller
{
    /// <summary>
    /// Sits on a child of the TPCController: builds the character's DataTPC and its abilities and
    /// returns the root ability. Beasts get no IK ability (they are no ITaker).
    /// </summary>
    public class AbilityInitializer : MonoBehaviour
    {
        [SerializeField]
        private PeldaTia.UnitType _unitType = PeldaTia.UnitType.Human;

        public TPCAbstractAbility Init(Transform tpcTransform)
        {
            DataTPC data = new DataTPC(tpcTransform, _unitType);
            List<TPCAbstractAbility> abilities = new List<TPCAbstractAbility>
            {
                new TPCAbilityMoveOnGround(data),
                new TPCAbilityRagdollController(data),
                new TPCAbilityAttackByMelee(data),
                new TPCAbilityBlockingByMelee(data),
                new TPCAbilityFightingByHands(data),
                new TPCAbilityFightingAnimationMode(data)
            };
            if (data.TpcInteractiveObject is ITaker)
                abilities.Add(new FbbIkWeightResolver(data));
            return new TPCAbilityManager(data, abilities);
        }
    }
}
