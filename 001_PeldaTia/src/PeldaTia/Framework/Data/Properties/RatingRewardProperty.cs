/*
 * A serializable rating reward band that stores positions and a reward profile id, and resolves
 * the profile from EntityProfilesDb when it is read.
 */
using System;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    /// <summary>
    /// Reward for the places from FromPosition to ToPosition (-1: only FromPosition)
    /// </summary>
    [Serializable]
    public class RatingRewardProperty
    {
        [SerializeField]
        private int fromPosition;
        [SerializeField]
        private int toPosition = -1;
        [SerializeField]
        private int rewardProfileId;

        public int FromPosition => fromPosition;

        public int ToPosition => toPosition;

        /// <summary>
        /// Looks up the database on every read; the as-cast gives null when the profile with this
        /// id is not a RewardProfile.
        /// </summary>
        public RewardProfile RewardProfile => EntityProfilesDb.GetProfile(rewardProfileId) as RewardProfile;
    }
}
