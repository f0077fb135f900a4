/*
 * Describes one available arena: its start time, its length in hours, its arena and leaderboard
 * indices, and the arena id used to load its settings profile on demand.
 */
using System;
using System.Globalization;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class AvailableArenaModel
    {
        /// <summary>
        /// Stored as invariant-culture text and read through StartDateTime, where an empty value
        /// becomes DateTime.MinValue.
        /// </summary>
        [SerializeField]
        private string startDateTime;
        [SerializeField]
        private int durationHours;
        [SerializeField]
        private int arenaIndex;
        [SerializeField]
        private int leaderBoardIndex;
        [SerializeField]
        private int arenaId = -1;
        
        private ArenaSettingsProfile arenaSettingsProfile;

        public int LeaderBoardIndex
        {
            get { return leaderBoardIndex; }
            set { leaderBoardIndex = value; }
        }

        /// <summary>
        /// Using the invariant culture for both write and read keeps the text parseable under any
        /// device locale; the default format drops sub-second precision.
        /// </summary>
        public DateTime StartDateTime
        {
            set
            {
                startDateTime = value.ToString(CultureInfo.InvariantCulture);
            }
            get
            {
                return !string.IsNullOrEmpty(startDateTime) ?
                         DateTime.Parse(startDateTime, CultureInfo.InvariantCulture) : DateTime.MinValue;
            }
        }

        public int DurationHours
        {
            get { return durationHours; }
            set { durationHours = value; }
        }

        /// <summary>
        /// Loaded the same way as in the arena progress model: fetched only for a positive arenaId,
        /// copied with Instantiate, and cached in a field that is not serialized.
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

        public int ArenaIndex
        {
            get { return arenaIndex; }
            set { arenaIndex = value; }
        }
    }
}
