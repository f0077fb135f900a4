/*
 * A plain entity profile, not an in-game one, wrapping a daily quest model that is created
 * together with the profile.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class DailyQuestProfile : EntityProfileBase
    {
        [SerializeField]
        private DailyQuestModel dailyQuestModel = new DailyQuestModel();

        public DailyQuestModel DailyQuestModel
        {
            get
            {
                return dailyQuestModel;
            }
        }
    }
}
