/*
 * Serializable reward payload. The claim code adds it to the player's gold.
 */
using System;
using UnityEngine;

namespace QuestSystem
{
    [System.Serializable]
    public class RewardItem
    {
        // выдает количество золота
        public int GoldAmount;
    }
}
