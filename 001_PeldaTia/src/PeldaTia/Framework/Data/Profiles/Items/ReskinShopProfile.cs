/*
 * An in-game profile wrapping a reskin shop model, which is created with the profile so the getter
 * does not return null.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class ReskinShopProfile : EntityProfileInGame
    {
        [SerializeField]
        private ReskinShopModel reskinShopModel = new ReskinShopModel();

        public ReskinShopModel ReskinShopModel
        {
            get
            {
                return reskinShopModel;
            }
        }
    }
}
