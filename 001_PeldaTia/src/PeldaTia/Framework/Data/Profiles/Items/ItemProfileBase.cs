using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    /// <summary>
    /// Any item the player can buy, own and equip
    /// </summary>
    [System.Serializable]
    public class ItemProfileBase : EntityProfileInGame
    {
        [SerializeField]
        private ItemModel item = new ItemModel();

        public ItemModel Item
        {
            get
            {
                return item;
            }
        }
    }
}
