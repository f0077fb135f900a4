/*
 * An item profile that adds a clothes model; GetClothArmor reads its ArmorPower and Weight.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class ClothesProfile : ItemProfileBase
    {
        [SerializeField]
        private ClothesModel clothes = new ClothesModel();

        public ClothesModel Clothes
        {
            get
            {
                return clothes;
            }
        }
    }
}
