/*
 * A saved purchase: an item profile id and how many are owned, with the profile looked up afresh
 * on every ProfileBase read.
 */
using System;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class PurchasedItemProperty
    {
        [SerializeField]
        private int profileId = -1;
        [SerializeField]
        private int amount;

        public int ProfileId
        {
            get => profileId;
            set => profileId = value;
        }

        public int Amount
        {
            get => amount;
            set => amount = value;
        }

        /// <summary>
        /// Nothing is cached here; a profile that is not an ItemProfileBase gives null.
        /// </summary>
        public ItemProfileBase ProfileBase => EntityProfilesDb.GetProfile(profileId) as ItemProfileBase;
    }
}
