/*
 * Holds a player's saved account state as a Unity-serializable object: currency balances, story
 * and tutorial progress, purchased items, boosters, reskins, quest and arena progress, and a list
 * of characters, one of which is selected. Most members are plain property wrappers over
 * [SerializeField] fields. The methods keep the lists keyed by an id or type, creating an entry
 * the first time a key is written and updating it afterwards. Every character-related call goes
 * through GetSelectedCharacterProperty, which creates a default character when none exists, so
 * these calls assume SelectedCharacter indexes an existing entry. Slot rules for equipping live in
 * SetEquipSelectedCharacter and its private helpers UnEquipItem and CheckAndEquipAnyItem, which
 * can call back into it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PeldaTia.Framework.Data.DbTypes;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class AccountModel
    {
        [SerializeField]
        private List<CurrencyProperty> currencyReward = new List<CurrencyProperty>();
        [SerializeField]
        private int storyProgress;
        [SerializeField]
        private List<TournamentProgress> tournamentProgresses = new List<TournamentProgress>();
        [SerializeField]
        private List<AccountReskinModel> accountReskinModels = new List<AccountReskinModel>();
        [SerializeField]
        private List<AvailableReskinProperty> availableReskinProperties = new List<AvailableReskinProperty>();
        [SerializeField]
        private List<QuestProgressProperty> questProgressProperties = new List<QuestProgressProperty>();
        [SerializeField]
        private int selectedCharacter;
        [SerializeField]
        private int tutorialProgress;
        [SerializeField]
        private List<TutorialCompleteProperty> tutorialCompleteProperties = new List<TutorialCompleteProperty>();
        /// <summary>
        /// Base id given to the character that GetSelectedCharacterProperty creates when the
        /// account has none.
        /// </summary>
        private const int BaseProfileCharacter = 260;
        [SerializeField]
        private List<TournamentProgress> arenaProgresses = new List<TournamentProgress>();
        /// <summary>
        /// Starts at -1 rather than 0 until something assigns AfterStoryProgress.
        /// </summary>
        [SerializeField]
        private int afterStoryProgress = -1;
        [SerializeField]
        private List<ArenaProgressProperty> arenaProgressProperties = new List<ArenaProgressProperty>();
        [SerializeField]
        private DailyQuestDataProperty dailyQuestData = new DailyQuestDataProperty();
        [SerializeField]
        private List<BoosterProperty> boosterProperties = new List<BoosterProperty>();
        [SerializeField]
        private List<CharacterProperty> characterProperties = new List<CharacterProperty>();

        [SerializeField]
        private List<PurchasedItemProperty> purchasedItems = new List<PurchasedItemProperty>();

        [SerializeField]
        private string displayName = string.Empty;

        /// <summary>
        /// Backing text for LastUpdateEnergy; it is kept as a string so it serializes, and empty
        /// means it was never set.
        /// </summary>
        [SerializeField]
        private string lastUpdateBattlePass = string.Empty;

        [SerializeField]
        private List<string> completedNonConsumablePurchases = new List<string>();

        /// <summary>
        /// Converts through the invariant culture on both write and read, so the stored text parses
        /// the same under any device locale; an empty string reads back as DateTime.MinValue. The
        /// default format keeps whole seconds, so sub-second precision is lost on the round trip.
        /// </summary>
        public DateTime LastUpdateEnergy
        {
            set
            {
                lastUpdateBattlePass = value.ToString(CultureInfo.InvariantCulture);
            }
            get
            {
                return !string.IsNullOrEmpty(lastUpdateBattlePass) ?
                         DateTime.Parse(lastUpdateBattlePass, CultureInfo.InvariantCulture) : DateTime.MinValue;
            }
        }

        public List<TournamentProgress> TournamentProgresses
        {
            get { return tournamentProgresses; }
            set { tournamentProgresses = value; }
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        public List<ArenaProgressProperty> ArenaProgressProperties
        {
            get { return arenaProgressProperties; }
            set { arenaProgressProperties = value; }
        }

        public List<AccountReskinModel> AccountReskinModels
        {
            get { return accountReskinModels; }
            set { accountReskinModels = value; }
        }

        public List<QuestProgressProperty> QuestProgressProperties
        {
            get { return questProgressProperties; }
            set { questProgressProperties = value; }
        }

        public DailyQuestDataProperty DailyQuestData
        {
            get { return dailyQuestData; }
            set { dailyQuestData = value; }
        }

        public List<BoosterProperty> BoosterProperties
        {
            get { return boosterProperties; }
            set { boosterProperties = value; }
        }

        public List<CharacterProperty> CharacterProperties
        {
            get { return characterProperties; }
            set { characterProperties = value; }
        }

        public int SelectedCharacter
        {
            get { return selectedCharacter; }
            set { selectedCharacter = value; }
        }

        public List<PurchasedItemProperty> PurchasedItems
        {
            get { return purchasedItems; }
            set { purchasedItems = value; }
        }

        public int TutorialProgress
        {
            get { return tutorialProgress; }
            set { tutorialProgress = value; }
        }

        public List<string> CompletedNonConsumablePurchases
        {
            get { return completedNonConsumablePurchases; }
            set { completedNonConsumablePurchases = value; }
        }

        /// <summary>
        /// A null profile is ignored; otherwise this behaves like AddPurchasedItemById with the
        /// profile's id.
        /// </summary>
        public void AddPurchasedItem(ItemProfileBase profileBase)
        {
            if (profileBase == null)
            {
                return;
            }
            AddPurchasedItemById(profileBase.Id);
        }

        /// <summary>
        /// Keeps one entry per profile id and counts repeats: adding id 5 twice leaves a single
        /// entry with Amount 2.
        /// </summary>
        public void AddPurchasedItemById(int id)
        {
            PurchasedItemProperty purchasedItemProperty = purchasedItems.Find(property => id == property.ProfileId);
            if (purchasedItemProperty != null)
            {
                purchasedItemProperty.Amount++;
            }
            else
            {
                purchasedItems.Add(new PurchasedItemProperty
                    {
                        ProfileId = id,
                        Amount = 1
                    });
            }
        }

        /// <summary>
        /// Appends a new entry on every call, even for a booster id already present, and stamps it
        /// with the caller's server time; a null profile adds nothing.
        /// </summary>
        public void AddBooster(BoosterProfile boosterProfile, RewardSource boosterSourceType,
            DateTime ServerTime)
        {
            if (boosterProfile != null)
            {
                BoosterProperties.Add(
                new BoosterProperty()
                {
                    BoosterId = boosterProfile.Id,
                    BoosterSourceType = boosterSourceType,
                    StartDateTime = ServerTime
                });
            }
        }

        /// <summary>
        /// Walks the list in place, drops every booster whose end time is before the given time,
        /// and returns whether anything was removed.
        /// </summary>
        public bool RemoveExpiredBooster(DateTime currentServerTime)
        {
            bool isRemoved = false;
            for (int i = 0; i < boosterProperties.Count; i++)
            {
                BoosterProperty boosterProperty = boosterProperties[i];
                try
                {
                    if (boosterProperty.EndDateTime() < currentServerTime)
                    {
                        boosterProperties.RemoveAt(i);
                        // Steps back after RemoveAt so the element that shifted into index i is
                        // checked next instead of being skipped.
                        i--;

                        isRemoved = true;
                    }
                }
                catch
                {
                    // A booster whose EndDateTime throws is removed too, so an entry that cannot
                    // compute its end never stays in the list.
                    boosterProperties.RemoveAt(i);
                    i--;
                    
                    isRemoved = true;
                }
            }
            return isRemoved;
        }

        /// <summary>
        /// Collects the boosters whose profile's model has the requested type. Entries with a null
        /// profile or a null model are left out, and a null profile is also logged with its id.
        /// </summary>
        public List<BoosterProperty> GetBoosterProperty(BoosterType boosterType)
        {
            // This local shadows the field of the same name, which is why the loop reads
            // this.boosterProperties.
            List<BoosterProperty> boosterProperties = new List<BoosterProperty>();
            foreach (BoosterProperty boosterProperty in this.boosterProperties)
            {
               if (boosterProperty != null) {
                   if (boosterProperty.BoosterProfile != null)
                   {
                       if (boosterProperty.BoosterProfile.BoosterModel != null && boosterProperty.BoosterProfile.BoosterModel.BoosterType == boosterType)
                       {
                           boosterProperties.Add(boosterProperty);
                       }
                   }
                   else
                   {
                       Debug.Log("booster profile == null, id = " + boosterProperty.BoosterId);
                   }
               }
            }
            return boosterProperties;
        }

        /// <summary>
        /// Linear search that returns the earliest-added booster with this id, or null. Because
        /// AddBooster allows duplicates, later entries with the same id are never returned.
        /// </summary>
        public BoosterProperty GetFirstBoosterPropertyById(int profileId)
        {
           foreach (var boosterProperty in this.boosterProperties)
           {
               if (boosterProperty.BoosterId == profileId)
               {
                   return boosterProperty;
               }
           }
           return null;
        }

        /// <summary>
        /// Checks the reward's booster profiles in their listed order and returns the account's
        /// booster for the first one that matches. A null reward or no match gives null.
        /// </summary>
        public BoosterProperty GetFirstBoosterPropertyInReward(RewardProfile rewardProfile)
        {
            if (rewardProfile != null)
            {
                foreach (var boosterProfile in rewardProfile.RewardModel.BoosterProfiles)
                {
                    BoosterProperty boosterProperty = GetFirstBoosterPropertyById(boosterProfile.Id);
                    if (boosterProperty != null)
                    {
                        return boosterProperty;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Both the target id and the reskin type must match; the first such entry wins.
        /// </summary>
        public AccountReskinModel GetReskinModel(ReskinType reskinType, int targetId)
        {
            foreach (var accountReskinModel in accountReskinModels)
            {
                if (accountReskinModel.TargetId == targetId && accountReskinModel.ReskinType == reskinType)
                {
                    return accountReskinModel;
                }
            }

            return null;
        }

        /// <summary>
        /// Upserts by the (TargetId, ReskinType) pair. An existing entry is updated through
        /// SetNewModel and keeps its place and reference in the list; otherwise the new model is
        /// appended.
        /// </summary>
        public void AddReskinModel(AccountReskinModel newAccountReskinModel)
        {
            foreach (var accountReskinModel in accountReskinModels)
            {
                if (accountReskinModel.TargetId == newAccountReskinModel.TargetId &&
                    accountReskinModel.ReskinType == newAccountReskinModel.ReskinType)
                {
                    accountReskinModel.SetNewModel(newAccountReskinModel);
                    return;
                }
            }
            accountReskinModels.Add(newAccountReskinModel);
        }

        /// <summary>
        /// Adds without checking for an existing entry, so the same shop profile id can appear more
        /// than once.
        /// </summary>
        public void AddAvailableReskin(int reskinShopProfileId, bool isPermanent)
        {
            availableReskinProperties.Add(new AvailableReskinProperty()
            {
                ProfileId = reskinShopProfileId,
                IsPermanent = isPermanent
            });
        }

        /// <summary>
        /// Removes only the first non-permanent entry with this id, so one call takes out one
        /// duplicate. Permanent entries are never removed here.
        /// </summary>
        public void RemoveAvailableReskin(int reskinShopProfileId)
        {
            for (int i = 0; i < availableReskinProperties.Count; i++)
            {
                if (!availableReskinProperties[i].IsPermanent && availableReskinProperties[i].ProfileId == reskinShopProfileId)
                {
                    availableReskinProperties.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first entry with this id, whether or not it is permanent.
        /// </summary>
        public AvailableReskinProperty GetAvailableReskin(int reskinShopProfileId)
        {
            foreach (var availableReskinProperty in availableReskinProperties)
            {
                if (availableReskinProperty.ProfileId == reskinShopProfileId)
                {
                    return availableReskinProperty;
                }
            }

            return null;
        }

        public List<AvailableReskinProperty> AvailableReskinProperties
        {
            get { return availableReskinProperties; }
            set { availableReskinProperties = value; }
        }

        public List<CurrencyProperty> CurrencyReward
        {
            get { return currencyReward; }
            set { currencyReward = value; }
        }

        public int StoryProgress
        {
            get { return storyProgress; }
            set { storyProgress = value; }
        }

        public int AfterStoryProgress
        {
            get { return afterStoryProgress; }
            set { afterStoryProgress = value; }
        }

        /// <summary>
        /// True only when an entry for the currency exists and its Amount is at least the requested
        /// amount; for example, 50 against 50 passes. A missing entry fails even for an amount of
        /// 0.
        /// </summary>
        public bool IsEnoughCurrency(Currency type, int amount)
        {
            var account = currencyReward.Find(property => property.Type == type);

            return account != null && !(account.Amount < amount);
        }

        /// <summary>
        /// Deducts only when the balance covers the whole amount. For example, a balance of 30
        /// against 20 leaves 10 and returns true, while 20 against 30 changes nothing and returns
        /// false.
        /// </summary>
        public bool RemoveCurrency(Currency type, int amount)
        {
            var account = currencyReward.Find(property => property.Type == type);

            if (account == null || account.Amount < amount)
            {
                return false;
            }

            account.Amount -= amount;
            return true;
        }

        /// <summary>
        /// A currency with no entry reads as 0.
        /// </summary>
        public int GetCurrency(Currency type)
        {
            var account = currencyReward.Find(property => property.Type == type);
            if (account == null)
            {
                return 0;
            }

            return account.Amount;
        }

        /// <summary>
        /// Creates the entry with the given amount the first time a currency is seen; otherwise
        /// adds to its balance.
        /// </summary>
        public void AddAmountCurrency(Currency type, int amount)
        {
            var account = currencyReward.Find(property => property.Type == type);

            if (account == null)
            {
                currencyReward.Add(new CurrencyProperty(type, amount));
            }
            else
            {
                account.Amount += amount;
            }
        }

        /// <summary>
        /// Overwrites the balance, creating the entry if the currency has none yet.
        /// </summary>
        public void SetAmountCurrency(Currency type, int amount)
        {
            var account = currencyReward.Find(property => property.Type == type);

            if (account == null)
            {
                currencyReward.Add(new CurrencyProperty(type, amount));
            }
            else
            {
                account.Amount = amount;
            }
        }

        /// <summary>
        /// A tutorial that has never been recorded counts as not completed.
        /// </summary>
        public bool IsCompletedTutorial(int profileId)
        {
            var account = tutorialCompleteProperties.Find(property => property.ProfileId == profileId);

            if (account == null)
            {
                return false;
            }

            return account.IsCompleted;
        }

        /// <summary>
        /// Creates an entry on first use and then sets its flag, so a call with false still records
        /// the tutorial.
        /// </summary>
        public void SetCompeletedTutorial(int profileId, bool isCompleted = true)
        {
            var account = tutorialCompleteProperties.Find(property => property.ProfileId == profileId);

            if(account == null)
            {
                account = new TutorialCompleteProperty();
                account.ProfileId = profileId;
                tutorialCompleteProperties.Add(account);
            }

            account.IsCompleted = isCompleted;
        }

        /// <summary>
        /// Counts recorded entries, including those whose IsCompleted is false.
        /// </summary>
        public int GetCountTutorialProgress()
        {
            return tutorialCompleteProperties.Count;
        }

        /// <summary>
        /// Ensures at least one character exists, then indexes by SelectedCharacter, which must be
        /// in range. With only the default character, 0 is the single valid value.
        /// </summary>
        public CharacterProperty GetSelectedCharacterProperty()
        {
            if(characterProperties.Count == 0)
            {
                var property = new CharacterProperty()
                {
                    BaseId = BaseProfileCharacter
                };
                characterProperties.Add(property);
            }
            return characterProperties[selectedCharacter];
        }

        /// <summary>
        /// Returns the selected character's value for this stat, or 0 when it has no entry for it.
        /// </summary>
        public int GetStatSelectedCharacter(StatType statType)
        {
            foreach (var statCharacterProperty in GetSelectedCharacterProperty().StatCharacterProperties)
            {
                if (statType == statCharacterProperty.StatType)
                {
                    return statCharacterProperty.StatValue;
                }
            }
            return 0;
        }

        /// <summary>
        /// Updates the selected character's first entry of this stat type, or appends one if none
        /// exists.
        /// </summary>
        public void SetStatSelectedCharacter(StatType statType, int statValue)
        {
            foreach (var statCharacterProperty in GetSelectedCharacterProperty().StatCharacterProperties)
            {
                if (statType == statCharacterProperty.StatType)
                {
                    statCharacterProperty.StatValue = statValue;
                    return;
                }
            }
            GetSelectedCharacterProperty().StatCharacterProperties.Add(new StatCharacterProperty()
            {
                StatType = statType,
                StatValue = statValue
            });
        }

        /// <summary>
        /// Frees the item's own slot and any slot it conflicts with before adding it. A right-hand
        /// item clears the two-hand slot, a two-hand item clears both hands, and a left-hand item
        /// clears the two-hand slot and then makes sure the right hand holds something. A null
        /// profile does nothing.
        /// </summary>
        public void SetEquipSelectedCharacter(ItemProfileBase profile)
        {
            if (profile == null)
            {
                return;
            }

            // Always clears the item's own slot first, so after an equip through this method that
            // slot holds only the new item.
            UnEquipItem(profile.Item.ItemCategories.EquipmentSlots);
            switch (profile.Item.ItemCategories.EquipmentSlots)
            {
                case EquipmentSlots.Body:
                    break;
                case EquipmentSlots.RightHand:
                    UnEquipItem(EquipmentSlots.TwoHand);
                    break;
                case EquipmentSlots.TwoHand:
                    UnEquipItem(EquipmentSlots.LeftHand);
                    UnEquipItem(EquipmentSlots.RightHand);
                    break;
                case EquipmentSlots.LeftHand:
                    UnEquipItem(EquipmentSlots.TwoHand);
                    // Runs before the left-hand item is added. If the right hand is empty, this
                    // recursively equips a purchased right-hand item, whose own call clears the
                    // two-hand slot again.
                    CheckAndEquipAnyItem(EquipmentSlots.RightHand);
                    break;
                case EquipmentSlots.None:
                    break;
                default:
                    // Slot values not listed above throw before anything is added, though the
                    // item's own slot has already been cleared by then.
                    throw new ArgumentOutOfRangeException();
            }
            
            GetSelectedCharacterProperty().AddEquipItem(profile.Id);
        }

        /// <summary>
        /// Removes every equipped item in the given slot from the selected character.
        /// </summary>
        private void UnEquipItem(EquipmentSlots equipmentSlots)
        {
            for (int i = 0; i < GetSelectedCharacterProperty().EquipItemProfiles.Count; i++)
            {
                var equipItemProfile = GetSelectedCharacterProperty().EquipItemProfiles[i];
                if (equipItemProfile.Item.ItemCategories.EquipmentSlots == equipmentSlots)
                {
                    GetSelectedCharacterProperty().RemoveEquipItemAt(i);
                    // Steps back after RemoveEquipItemAt shifts the list, so consecutive matches
                    // are all removed.
                    i--;
                }
            }
        }

        /// <summary>
        /// Leaves an occupied slot alone. Otherwise it equips the last purchased item for that
        /// slot, if there is one, through SetEquipSelectedCharacter.
        /// </summary>
        private void CheckAndEquipAnyItem(EquipmentSlots equipmentSlots)
        {
            foreach (var equipItemProfile in GetSelectedCharacterProperty().EquipItemProfiles)
            {
                if (equipItemProfile.Item.ItemCategories.EquipmentSlots == equipmentSlots)
                {
                    return;
                }
            }

            if (PurchasedItems != null && PurchasedItems.Count > 0)
            {
                // FindLast picks the most recently added purchase entry for the slot.
                var purchasedItemProperty = PurchasedItems.FindLast(property => equipmentSlots == property.ProfileBase.Item.ItemCategories.EquipmentSlots);
                if (purchasedItemProperty != null) {
                    SetEquipSelectedCharacter(purchasedItemProperty.ProfileBase);
                }
            }
        }

        /// <summary>
        /// Matches by profile id against the selected character's equipped items; a null item gives
        /// false.
        /// </summary>
        public bool IsEquipItem(ItemProfileBase itemProfileBase)
        {
            return itemProfileBase != null && GetSelectedCharacterProperty().EquipItemProfiles.Exists(profileBase => profileBase.Id == itemProfileBase.Id);
        }

        public bool IsPurchasingItem(ItemProfileBase itemProfileBase)
        {
            if (itemProfileBase != null)
            {
                return IsPurchasingItem(itemProfileBase.Id);
            }

            return false;
        }

        /// <summary>
        /// True whenever the item has a purchase entry, regardless of its Amount.
        /// </summary>
        public bool IsPurchasingItem(int profileId)
        {
            return PurchasedItems.Exists(property => property.ProfileId == profileId);
        }

        /// <summary>
        /// Takes the first purchase entry in the slot and casts its profile to WeaponProfileBase.
        /// It gives null when there is no entry or when the profile is not a weapon.
        /// </summary>
        public WeaponProfileBase GetFirstPurchasingWeapon(EquipmentSlots equipmentSlots)
        {
            var purchasedItemProperty = PurchasedItems.Find(property => property.ProfileBase.Item.ItemCategories.EquipmentSlots == equipmentSlots);
            return purchasedItemProperty != null ? purchasedItemProperty.ProfileBase as WeaponProfileBase : null;
        }
    }
}
