/*
 * A saved character: base profile id, stat list, and the ids of equipped items, which are resolved
 * to profiles on each read.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.DbTypes;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    /// <summary>
    /// A character of the account: base profile, stats and the ids of its equipped items
    /// </summary>
    [Serializable]
    public class CharacterProperty
    {
        [SerializeField]
        private int baseId = -1;
        [SerializeField]
        private List<StatCharacterProperty> statCharacterProperties = new List<StatCharacterProperty>();
        [SerializeField]
        private List<int> equipItemIds = new List<int>();

        public int BaseId
        {
            get => baseId;
            set => baseId = value;
        }

        public List<StatCharacterProperty> StatCharacterProperties => statCharacterProperties;

        /// <summary>
        /// Builds a new list on every read, one entry per stored id and in the same order; an id
        /// whose profile is not an ItemProfileBase gives a null entry.
        /// </summary>
        public List<ItemProfileBase> EquipItemProfiles => equipItemIds.ConvertAll(id => EntityProfilesDb.GetProfile(id) as ItemProfileBase);

        /// <summary>
        /// Duplicates are allowed; the indexes used by RemoveEquipItemAt follow the order of these
        /// calls, matching EquipItemProfiles.
        /// </summary>
        public void AddEquipItem(int profileId)
        {
            equipItemIds.Add(profileId);
        }

        public void RemoveEquipItemAt(int index)
        {
            equipItemIds.RemoveAt(index);
        }
    }
}
