/*
 * An in-game profile wrapping a reward model, which is created with the profile so the getter does
 * not return null.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class RewardProfile : EntityProfileInGame
    {
        [SerializeField]
        private RewardModel rewardModel = new RewardModel();

        public RewardModel RewardModel
        {
            get
            {
                return rewardModel;
            }
        }
    }
}
