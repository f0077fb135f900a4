/*
 * An in-game profile wrapping a story league model, which is created with the profile so the
 * getter does not return null.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class StoryLeagueProfile : EntityProfileInGame
    {
        [SerializeField]
        private StoryLeagueModel storyLeagueModel = new StoryLeagueModel();

        public StoryLeagueModel StoryLeagueModel
        {
            get
            {
                return storyLeagueModel;
            }
        }
    }
}
