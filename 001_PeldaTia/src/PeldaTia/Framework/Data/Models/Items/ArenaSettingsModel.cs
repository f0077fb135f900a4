/*
 * Maps a leaderboard position to a reward profile through a list of position ranges, and also
 * stores the leaderboard's name.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.DbTypes;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class ArenaSettingsModel
    {
        [SerializeField]
        private string leaderBoardName;
        [SerializeField]
        private List<RatingRewardProperty> ratingRewardProperties = new List<RatingRewardProperty>();

        public string LeaderBoardName
        {
            get { return leaderBoardName; }
            set { leaderBoardName = value; }
        }

        public List<RatingRewardProperty> RatingRewardProperties
        {
            get { return ratingRewardProperties; }
            set { ratingRewardProperties = value; }
        }

        /// <summary>
        /// Returns the reward of the first range that contains the position, with both bounds
        /// inclusive. With ranges 1–3 and 4–10, position 4 gets the second reward. A ToPosition of
        /// -1 matches only FromPosition itself, and no match gives null.
        /// </summary>
        public RewardProfile GetRewardProfileByPosition(int position)
        {
            foreach (var ratingRewardProperty in ratingRewardProperties)
            {
                if (position >= ratingRewardProperty.FromPosition && position <= ratingRewardProperty.ToPosition || position == ratingRewardProperty.FromPosition && ratingRewardProperty.ToPosition == -1)
                {
                    return ratingRewardProperty.RewardProfile;
                }
            }

            return null;
        }
    }
}
