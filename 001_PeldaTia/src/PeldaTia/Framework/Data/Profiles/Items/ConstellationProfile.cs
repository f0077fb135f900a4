/*
 * An in-game profile wrapping a constellation model, which is created with the profile so the
 * getter does not return null.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class ConstellationProfile : EntityProfileInGame
    {
        [SerializeField]
        private ConstellationModel constellationModel = new ConstellationModel();

        public ConstellationModel ConstellationModel
        {
            get
            {
                return constellationModel;
            }
        }
    }
}
