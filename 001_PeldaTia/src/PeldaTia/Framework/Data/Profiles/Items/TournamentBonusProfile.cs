/*
 * An in-game profile wrapping a tournament bonus model, which is created with the profile so the
 * getter does not return null.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class TournamentBonusProfile : EntityProfileInGame
    {
        [SerializeField]
        private TournamentBonusModel tournamentBonusModel = new TournamentBonusModel();

        public TournamentBonusModel TournamentBonusModel
        {
            get
            {
                return tournamentBonusModel;
            }
        }
    }
}
