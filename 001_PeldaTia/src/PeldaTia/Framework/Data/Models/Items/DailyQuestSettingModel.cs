/*
 * Configures the daily quest cycle as serializable lists of profile ids for constellations, day
 * rewards, weekly rewards and quests. Each id list has an unserialized profile list that is built
 * from EntityProfilesDb on first read and rebuilt when its length no longer matches the ids. The
 * Add and Remove methods drop that cache. Progress is one running star count with seven stars per
 * constellation. Helpers convert between that count and a (constellation, star) pair, and day and
 * weekly rewards repeat by wrapping their index around the list length.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class DailyQuestSettingModel
    {
        /// <summary>
        /// These caches have no SerializeField, so Unity leaves them out and they start null after
        /// loading.
        /// </summary>
        private List<ConstellationProfile> constellationProfiles;
        private List<RewardProfile> dayRewardProfiles;
        private List<RewardProfile> weeklyRewardProfiles;
        private List<DailyQuestProfile> dailyQuestProfiles;
        
        [SerializeField]
        private List<int> constellationIds = new List<int>();
        [SerializeField]
        private List<int> dayRewardIds = new List<int>();
        [SerializeField]
        private List<int> weeklyRewardIds = new List<int>();
        [SerializeField]
        private List<int> dailyQuestIds = new List<int>();

        /// <summary>
        /// Stars per constellation; all progress arithmetic below steps in blocks of this size.
        /// </summary>
        private const int CountStar = 7;

        public DailyQuestSettingModel() { }

        public List<int> ConstellationIds { get => constellationIds; set => constellationIds = value; }
        public List<int> DayRewardIds { get => dayRewardIds; set => dayRewardIds = value; }
        public List<int> WeeklyRewardIds { get => weeklyRewardIds; set => weeklyRewardIds = value; }
        public List<int> DailyQuestIds { get => dailyQuestIds; set => dailyQuestIds = value; }

        public List<ConstellationProfile> ConstellationProfiles
        {
            get
            {
                // Rebuilt on first use or when the count differs from constellationIds. An id that
                // does not resolve to a ConstellationProfile adds a null entry, so positions still
                // line up with the ids.
                if (constellationProfiles == null || constellationProfiles.Count != constellationIds.Count)
                {
                    constellationProfiles = new List<ConstellationProfile>();
                    foreach (var profileId in constellationIds)
                    {
                        constellationProfiles.Add(EntityProfilesDb.GetProfile(profileId) as ConstellationProfile);
                    }
                }
                return constellationProfiles;
            }
        }

        public List<RewardProfile> DayRewardProfiles
        {
            get
            {
                if (dayRewardProfiles == null || dayRewardProfiles.Count != dayRewardIds.Count)
                {
                    dayRewardProfiles = new List<RewardProfile>();
                    foreach (var profileId in dayRewardIds)
                    {
                        dayRewardProfiles.Add(EntityProfilesDb.GetProfile(profileId) as RewardProfile);
                    }
                }
                return dayRewardProfiles;
            }
        }

        public List<RewardProfile> WeeklyRewardProfiles
        {
            get
            {
                if (weeklyRewardProfiles == null || weeklyRewardProfiles.Count != weeklyRewardIds.Count)
                {
                    weeklyRewardProfiles = new List<RewardProfile>();
                    foreach (var profileId in weeklyRewardIds)
                    {
                        weeklyRewardProfiles.Add(EntityProfilesDb.GetProfile(profileId) as RewardProfile);
                    }
                }
                return weeklyRewardProfiles;
            }
        }

        public List<DailyQuestProfile> DailyQuestProfiles
        {
            get
            {
                if (dailyQuestProfiles == null || dailyQuestProfiles.Count != dailyQuestIds.Count)
                {
                    dailyQuestProfiles = new List<DailyQuestProfile>();
                    foreach (var profileId in dailyQuestIds)
                    {
                        dailyQuestProfiles.Add(EntityProfilesDb.GetProfile(profileId) as DailyQuestProfile);
                    }
                }
                return dailyQuestProfiles;
            }
        }

        /// <summary>
        /// Clears the cache so the next ConstellationProfiles read resolves the new id.
        /// </summary>
        public void AddConstellationProfile(int profileId)
        {
            constellationIds.Add(profileId);
            constellationProfiles = null;
        }

        public void RemoveConstellationProfileAt(int index)
        {
            // Indices at or past the end are ignored instead of throwing.
            if (constellationIds.Count > index)
            {
                constellationIds.RemoveAt(index);
                constellationProfiles = null;
            }
        }

        public void AddDayRewardProfile(int profileId)
        {
            dayRewardIds.Add(profileId);
            dayRewardProfiles = null;
        }

        public void RemoveDayRewardProfileAt(int index)
        {
            if (dayRewardIds.Count > index)
            {
                dayRewardIds.RemoveAt(index);
                dayRewardProfiles = null;
            }
        }
        
        public void AddWeeklyRewardProfile(int profileId)
        {
            weeklyRewardIds.Add(profileId);
            weeklyRewardProfiles = null;
        }

        public void RemoveWeeklyRewardProfileAt(int index)
        {
            if (weeklyRewardIds.Count > index)
            {
                weeklyRewardIds.RemoveAt(index);
                weeklyRewardProfiles = null;
            }
        }
        
        public void AddDailyQuestProfile(int profileId)
        {
            dailyQuestIds.Add(profileId);
            dailyQuestProfiles = null;
        }

        public void RemoveDailyQuestProfileAt(int index)
        {
            if (dailyQuestIds.Count > index)
            {
                dailyQuestIds.RemoveAt(index);
                dailyQuestProfiles = null;
            }
        }
        /// <summary>
        /// Returns seven for every id, since all constellations share the same star count.
        /// </summary>
        public int GetConstellationStarsAmount(int constellationId)
        {
            return CountStar;
        }

        /// <summary>
        /// Subtracts seven per constellation until the remainder drops below zero. Progress 15 goes
        /// 8, 1, -6 and picks the third constellation; progress beyond the last one gives null.
        /// </summary>
        public ConstellationProfile GetConstellationProfileByProgress(int progress)
        {
            for (int i = 0; i < ConstellationProfiles.Count; i++)
            {
                progress -= CountStar;
                if (progress < 0)
                {
                    return ConstellationProfiles[i];
                }
            }

            return null;
        }
        
        public ConstellationProfile GetConstellationProfileByIndex(int index)
        {
            if (index < 0 || index >= ConstellationProfiles.Count)
            {
                return null;
            }
            return ConstellationProfiles[index];
        }
        
        /// <summary>
        /// Inverse of the progress splitters: constellation 2, star 1 gives 2 * 7 + 1 = 15.
        /// </summary>
        public int GetProgressByIndex(int constellationIndex, int starIndex)
        {
            return constellationIndex * CountStar + starIndex;
        }
        
        public int GetIndexInConstellationByProgress(int progress)
        {
            if (progress < 0)
            {
                return -1;
            }
            // Star position within its constellation, e.g. 15 % 7 = 1; this does not check that
            // the constellation exists.
            return progress % CountStar;
        }
        
        public int GetConstellationIndexByProgress(int progress)
        {
            if (progress < 0)
            {
                return -1;
            }
            // Same walk as GetConstellationProfileByProgress but returns the index, with -1 for
            // negative progress or progress past the last constellation.
            for (int i = 0; i < ConstellationProfiles.Count; i++)
            {
                progress -= CountStar;
                if (progress < 0)
                {
                    return i;
                }
            }

            return -1;
        }

        public RewardProfile GetDayRewardProfileByIndex(int constellationIndex, int starIndex)
        {
            // Flattens the pair the same way as GetProgressByIndex before picking the reward.
            int progress = constellationIndex * CountStar + starIndex;
            return GetDayRewardProfileByProgress(progress);
        }

        public RewardProfile GetDayRewardProfileByProgress(int progress)
        {
            // Day rewards repeat: with three rewards, progress 7 maps to index 7 % 3 = 1.
            return DayRewardProfiles[progress % DayRewardProfiles.Count];
        }

        public RewardProfile GetWeeklyRewardProfileByIndex(int constellationIndex)
        {
            // Weekly rewards repeat per constellation: with three weekly rewards, constellation 4
            // uses index 1.
            return WeeklyRewardProfiles[constellationIndex % WeeklyRewardProfiles.Count];
        }
    }
}
