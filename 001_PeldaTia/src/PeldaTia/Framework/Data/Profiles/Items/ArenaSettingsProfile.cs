/*
 * An in-game profile wrapping the arena settings model, which is created with the profile so the
 * getter does not return null.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class ArenaSettingsProfile : EntityProfileInGame
    {
        [SerializeField]
        private ArenaSettingsModel arenaSettingsModel = new ArenaSettingsModel();

        public ArenaSettingsModel ArenaSettingsModel
        {
            get
            {
                return arenaSettingsModel;
            }
        }
    }
}
