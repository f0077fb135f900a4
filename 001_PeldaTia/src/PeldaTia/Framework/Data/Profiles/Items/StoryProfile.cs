/*
 * A plain entity profile, not an in-game one, wrapping a story model that is created together with
 * the profile.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class StoryProfile : EntityProfileBase
    {
        [SerializeField]
        private StoryModel storyModel = new StoryModel();

        public StoryModel StoryModel
        {
            get
            {
                return storyModel;
            }
        }
    }
}
