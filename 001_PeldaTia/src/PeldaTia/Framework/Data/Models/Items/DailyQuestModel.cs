/*
 * Pairs a daily quest type with the amount it asks for, as plain serializable data with no logic
 * of its own.
 */
using System;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class DailyQuestModel
    {
        [SerializeField]
        private DailyQuestType dailyQuestType;
        [SerializeField]
        private int amount;
        public DailyQuestModel() { }

        public DailyQuestType DailyQuestType { get => dailyQuestType; set => dailyQuestType = value; }
        public int Amount { get => amount; set => amount = value; }
    }
}
