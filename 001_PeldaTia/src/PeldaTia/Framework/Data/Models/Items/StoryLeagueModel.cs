/*
 * Groups story fights into a league with an end reward and a cut-scene object. Fights and reward
 * are stored as profile ids and resolved through EntityProfilesDb. The reward profile is cached
 * until RewardProfilesId changes, while the fight list is rebuilt on every read.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class StoryLeagueModel
    {
        [SerializeField]
        private List<int> storyFightProfilesIds = new List<int>();
        [SerializeField]
        private int rewardProfilesId;
        private RewardProfile rewardProfile;
        [SerializeField] 
        private GameObject cutSceneEnd;

        public StoryLeagueModel()
        {
        }

        public List<int> StoryFightProfilesIds
        {
            get => storyFightProfilesIds;
            set => storyFightProfilesIds = value;
        }

        public int RewardProfilesId
        {
            get => rewardProfilesId;
            set
            {
                rewardProfilesId = value;
                rewardProfile = null;
            }
        }

        public RewardProfile RewardProfile
        {
            get
            {
                // Looks up only positive ids, and tries again on the next read while the lookup
                // yields null.
                if (rewardProfile == null && rewardProfilesId > 0)
                {
                    rewardProfile = EntityProfilesDb.GetProfile(rewardProfilesId) as RewardProfile;
                }

                return rewardProfile;
            }
        }

        public GameObject CutSceneEnd
        {
            get => cutSceneEnd;
            set => cutSceneEnd = value;
        }

        public List<StoryFightProfile> StoryFightProfiles    
        {
            get
            {
                // A new list each call, so changes to it do not reach storyFightProfilesIds.
                var resultList = new List<StoryFightProfile>();
                foreach (var profileId in storyFightProfilesIds)
                {
                    // Ids of zero or below are skipped, so the result can be shorter than the id
                    // list and indices need not match.
                    if (profileId > 0)
                    {
                        resultList.Add(EntityProfilesDb.GetProfile(profileId) as StoryFightProfile);
                    }
                }

                return resultList;
            }
        }
    }
}
