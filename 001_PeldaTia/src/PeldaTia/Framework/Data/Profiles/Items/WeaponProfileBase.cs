/*
 * An item profile carrying a serialized WeaponModelBase, created with the profile; only a getter
 * exposes it, so outside code cannot swap the reference.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class WeaponProfileBase : ItemProfileBase
    {
        [SerializeField]
        private WeaponModelBase weapon = new WeaponModelBase();

        public WeaponModelBase Weapon
        {
            get
            {
                return weapon;
            }
        }
    }
}
