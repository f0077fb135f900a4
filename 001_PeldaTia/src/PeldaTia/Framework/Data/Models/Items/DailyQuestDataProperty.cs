/*
 * Serializable daily quest state: the current quest id and status, day progress, remaining
 * progress, the quest date, and the weekly reward indices already claimed. The date is kept as
 * invariant-culture text so that Unity can serialize it. The claimed list is kept free of
 * duplicates when filled through AddReceiveWeekly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class DailyQuestDataProperty
    {
        [SerializeField]
        private int progressDay;
        [SerializeField]
        private string dateTimeQuest;
        [SerializeField]
        private int progressLeft;
        [SerializeField]
        private int questId = -1;
        [SerializeField]
        private DailyQuestStatusType dailyQuestStatusType = DailyQuestStatusType.None;
        [SerializeField]
        private List<int> rewardReceivedWeekly = new List<int>();
        public DailyQuestDataProperty() { }

        public int ProgressDay { get => progressDay; set => progressDay = value; }
        public int QuestId
        {
            get => questId;
            set => questId = value;
        }

        public DailyQuestStatusType DailyQuestStatusType
        {
            get => dailyQuestStatusType;
            set => dailyQuestStatusType = value;
        }

        public DateTime DateTimeQuest
        {
            // An empty or missing string reads as DateTime.MinValue; any other text must be in a
            // form DateTime.Parse accepts, or it throws.
            get => string.IsNullOrEmpty(dateTimeQuest)
                ? DateTime.MinValue
                : DateTime.Parse(dateTimeQuest, CultureInfo.InvariantCulture);
            // Invariant formatting drops fractions of a second, so a value read back can differ
            // slightly from the one written.
            set => dateTimeQuest = value.ToString(CultureInfo.InvariantCulture);
        }

        public List<int> RewardReceivedWeekly { get => rewardReceivedWeekly; set => rewardReceivedWeekly = value; }
        public int ProgressLeft { get => progressLeft; set => progressLeft = value; }

        public bool IsRewardReceiveWeeklyByIndex(int index)
        {
            return rewardReceivedWeekly.Contains(index);
        }

        /// <summary>
        /// Skips indices already present, so claiming index 3 twice still leaves a single 3.
        /// </summary>
        public void AddReceiveWeekly(int index)
        {
            if (!rewardReceivedWeekly.Contains(index))
            {
                rewardReceivedWeekly.Add(index);
            }
        }
    }
}
