using System;
using UnityEngine;

namespace GameProgress
{
    /// <summary>
    /// The story: one battle per step of the player's progress, in its arena, against its characters
    /// </summary>
    public class TournamentAsset : ScriptableObject
    {
        [Serializable]
        public class Battle
        {
            public int ArenaNum = 1;
            public int[] AllCharacters = new int[0];
            public int GoldReward;
        }

        private static TournamentAsset instance;

        public Battle[] AllBattles = new Battle[0];

        public static TournamentAsset Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<TournamentAsset>("TournamentAsset");
                }
                return instance;
            }
        }
    }
}
