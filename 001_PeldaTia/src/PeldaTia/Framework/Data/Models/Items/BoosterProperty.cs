/*
 * Holds the saved id, source and start time of an owned booster, and derives its profile and end
 * time from them.
 */
using System;
using System.Globalization;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    /// <summary>
    /// A booster the player owns: which profile, where from and since when (server time)
    /// </summary>
    [Serializable]
    public class BoosterProperty
    {
        [SerializeField]
        private int boosterId = -1;
        [SerializeField]
        private RewardSource boosterSourceType = RewardSource.None;
        [SerializeField]
        private string startDateTime;

        /// <summary>
        /// A cached lookup that Unity does not serialize; it is cleared whenever BoosterId changes,
        /// so the next read looks up the new profile.
        /// </summary>
        private BoosterProfile boosterProfile;

        public int BoosterId
        {
            get => boosterId;
            set
            {
                boosterId = value;
                boosterProfile = null;
            }
        }

        public RewardSource BoosterSourceType
        {
            get => boosterSourceType;
            set => boosterSourceType = value;
        }

        public DateTime StartDateTime
        {
            // Stored as an invariant-culture string, so it reads back the same whatever the
            // device's locale; an empty or missing string reads as DateTime.MinValue.
            get => !String.IsNullOrEmpty(startDateTime) ? DateTime.Parse(startDateTime, CultureInfo.InvariantCulture) : DateTime.MinValue;
            set => startDateTime = value.ToString(CultureInfo.InvariantCulture);
        }

        public BoosterProfile BoosterProfile
        {
            get
            {
                // Ids of 0 or below, including the default -1, never look up a profile; a lookup
                // that yields null is tried again on each read.
                if (boosterProfile == null && boosterId > 0)
                {
                    boosterProfile = EntityProfilesDb.GetProfile(boosterId) as BoosterProfile;
                }

                return boosterProfile;
            }
        }

        public DateTime EndDateTime()
        {
            // A DurationSecond of 3600 ends one hour after the start; without a profile, the end
            // equals the start.
            return BoosterProfile != null ? StartDateTime.AddSeconds(BoosterProfile.BoosterModel.DurationSecond) : StartDateTime;
        }
    }
}
