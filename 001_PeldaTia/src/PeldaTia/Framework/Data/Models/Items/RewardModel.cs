/*
 * Describes a reward: its source, currency amounts, item ids and booster ids. Booster ids are
 * serialized, and a non-serialized BoosterProfiles list is resolved from EntityProfilesDb on
 * demand. That list is rebuilt whenever it is missing or its length differs from the ids. Currency
 * entries added through AddAmountCurrency are merged by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class RewardModel
    {
        private List<BoosterProfile> boosterProfiles;
        [SerializeField]
        private RewardSource rewardSource = RewardSource.None;
        [SerializeField]
        private List<CurrencyProperty> currencyReward = new List<CurrencyProperty>();
        [SerializeField]
        private List<int> itemsIds = new List<int>();
        [SerializeField]
        private List<int> boostersIds = new List<int>();

        public RewardModel()
        {
            
        }
        public RewardSource RewardSource
        {
            get => rewardSource;
            set => rewardSource = value;
        }
        public List<CurrencyProperty> CurrencyReward
        {
            get => currencyReward;
            set => currencyReward = value;
        }

        public List<int> ItemsIds
        {
            get => itemsIds;
            set => itemsIds = value;
        }

        public List<int> BoostersIds
        {
            get => boostersIds;
            set
            {
                boostersIds = value;
                // Assigning a new list drops the cache, since the count check alone cannot tell
                // apart two lists of the same length.
                boosterProfiles = null;
            }
        }

        public List<BoosterProfile> BoosterProfiles
        {
            get
            {
                if (boosterProfiles == null || boosterProfiles.Count != boostersIds.Count)
                {
                    boosterProfiles = new List<BoosterProfile>();
                    foreach (var profileId in boostersIds)
                    {
                        // Ids that do not resolve to a BoosterProfile add null entries, keeping
                        // positions aligned with boostersIds.
                        boosterProfiles.Add(EntityProfilesDb.GetProfile(profileId) as BoosterProfile);
                    }
                }

                return boosterProfiles;
            }
        }
        /// <summary>
        /// Merges amounts by type: adding 50 and then 20 of the same currency leaves one entry of
        /// 70, while a new type appends a fresh entry.
        /// </summary>
        public void AddAmountCurrency(Currency type, int amount)
        {
            var propertyCurrency = currencyReward.Find(property => property.Type == type);
            if (propertyCurrency == null)
            {
                currencyReward.Add(new CurrencyProperty(type, amount));
            }
            else
            {
                // Changes the existing entry in place, so code holding that CurrencyProperty sees
                // the new amount.
                propertyCurrency.Amount += amount;
            }
        }
        public void RemoveCurrencyAt(int index)
        {
            // Indices at or past the end are ignored.
            if (currencyReward.Count > index)
            {
                currencyReward.RemoveAt(index);
            }
        }

        public void AddBoosterProfile(int profileId)
        {
            boostersIds.Add(profileId);
            boosterProfiles = null;
        }

        public void RemoveBoosterProfileAt(int index)
        {
            if (boostersIds.Count > index)
            {
                boostersIds.RemoveAt(index);
                boosterProfiles = null;
            }
        }
    }
}
