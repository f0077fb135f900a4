/*
 * An in-game profile wrapping the tournament settings model, which is created with the profile so
 * the getter does not return null.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class TournamentSettingsProfile : EntityProfileInGame
    {
        [SerializeField]
        private TournamentSettingsModel tournamentSettingsModel = new TournamentSettingsModel();

        public TournamentSettingsModel TournamentSettingsModel
        {
            get
            {
                return tournamentSettingsModel;
            }
        }
    }
}
