using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    /// <summary>
    /// A tournament player (the user or a rival) as read from the public "tournamentData"
    /// </summary>
    public class TournamentUserProfile : ScriptableObject
    {
        [SerializeField]
        private TournamentUserModel tournamentUserModel = new TournamentUserModel();

        public TournamentUserModel TournamentUserModel
        {
            get
            {
                return tournamentUserModel;
            }
            set
            {
                tournamentUserModel = value;
            }
        }
    }
}
