/*
 * A plain entity profile, not an in-game one, wrapping a story fight model that is created
 * together with the profile.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class StoryFightProfile : EntityProfileBase
    {
        [SerializeField]
        private StoryFightModel storyFightModel = new StoryFightModel();

        public StoryFightModel StoryFightModel
        {
            get
            {
                return storyFightModel;
            }
        }
    }
}
