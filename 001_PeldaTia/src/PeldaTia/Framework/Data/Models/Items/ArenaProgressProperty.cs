/*
 * Holds a player's progress in one arena: points, arena and leaderboard indices, the arena id and
 * a duration value. Point changes are broadcast through a static event, and the arena's settings
 * profile is loaded on demand.
 */
using System;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class ArenaProgressProperty
    {
        [SerializeField]
        private int countPoint;

        [SerializeField]
        private int indexArena;

        [SerializeField]
        private int leaderBoardIndex;
        [SerializeField]
        private int arenaId = -1;
        [SerializeField]
        private int lastActualDuration = -1;
        private ArenaSettingsProfile arenaSettingsProfile;

        /// <summary>
        /// Raises TournamentPointsGained with the difference from the old value before storing the
        /// new one; for example, going from 120 to 150 reports 30. Lowering the points reports a
        /// negative delta.
        /// </summary>
        public int CountPoint
        {
            set
            {
                int incremental = value - countPoint;
                if (TournamentPointsGained != null)
                {
                    TournamentPointsGained.Invoke(incremental);
                }
                
                countPoint = value;
            }
            get { return countPoint; }
        }

        public int LeaderBoardIndex
        {
            get { return leaderBoardIndex; }
            set { leaderBoardIndex = value; }
        }

        public int ArenaId
        {
            get { return arenaId; }
            set { arenaId = value; }
        }

        public int LastActualDuration
        {
            get { return lastActualDuration; }
            set { lastActualDuration = value; }
        }

        /// <summary>
        /// Static, so subscribers receive point changes from every instance.
        /// </summary>
        public static event Action<int> TournamentPointsGained;
        
        public int IndexArena
        {
            get { return indexArena; }
            set { indexArena = value; }
        }

        /// <summary>
        /// Loaded once for a positive arenaId and then cached. The field is not serialized, so the
        /// profile is loaded again after deserialization. Instantiate makes a copy, so edits don't
        /// reach the database profile.
        /// </summary>
        public ArenaSettingsProfile ArenaSettingsProfile
        {
            get
            {
                if (arenaSettingsProfile == null && arenaId > 0)
                {
                    arenaSettingsProfile = UnityEngine.Object.Instantiate(EntityProfilesDb.GetProfile(arenaId) as ArenaSettingsProfile);
                }
                return arenaSettingsProfile;
            }
        }
    }
}
