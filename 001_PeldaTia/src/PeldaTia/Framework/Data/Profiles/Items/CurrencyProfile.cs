/*
 * An in-game profile wrapping a currency model, which is created with the profile so the getter
 * does not return null.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class CurrencyProfile : EntityProfileInGame
    {
        [SerializeField]
        private CurrencyModel currencyModel = new CurrencyModel();

        public CurrencyModel CurrencyModel
        {
            get
            {
                return currencyModel;
            }
        }
    }
}
