/*
 * An in-game profile wrapping a booster model; BoosterProperty reads its DurationSecond to work
 * out when an owned booster ends.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class BoosterProfile : EntityProfileInGame
    {
        [SerializeField]
        private BoosterModel boosterModel = new BoosterModel();

        public BoosterModel BoosterModel
        {
            get
            {
                return boosterModel;
            }
        }
    }
}
