/*
 * Serializable setup for one story fight: gold reward, arena number, and id lists for allies,
 * EnemiesCommand and EnemiesDeathMatch. The lists start empty and are handed out directly, so
 * callers edit them in place. Nothing here resolves the ids.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class StoryFightModel
    {
        [SerializeField]
        private int goldReward;
        [SerializeField]
        private int arenaNumber;
        [SerializeField]
        private List<int> allies = new List<int>();
        [SerializeField]
        private List<int> enemiesCommand = new List<int>();
        [SerializeField]
        private List<int> enemiesDeathMatch = new List<int>();

        public StoryFightModel()
        {
        }

        public int GoldReward
        {
            get => goldReward;
            set => goldReward = value;
        }
        public int ArenaNumber
        {
            get => arenaNumber;
            set => arenaNumber = value;
        }
        public List<int> Allies
        {
            get => allies;
            set => allies = value;
        }
        public List<int> EnemiesCommand
        {
            get => enemiesCommand;
            set => enemiesCommand = value;
        }
        public List<int> EnemiesDeathMatch
        {
            get => enemiesDeathMatch;
            set => enemiesDeathMatch = value;
        }
    }
}
