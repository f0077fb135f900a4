/*
 * A plain entity profile, not an in-game one, wrapping the daily quest settings model, which is
 * created together with the profile.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class DailyQuestSettingProfile : EntityProfileBase
    {
        [SerializeField]
        private DailyQuestSettingModel dailyQuestSettingModel = new DailyQuestSettingModel();

        public DailyQuestSettingModel DailyQuestSettingModel
        {
            get
            {
                return dailyQuestSettingModel;
            }
        }
    }
}
