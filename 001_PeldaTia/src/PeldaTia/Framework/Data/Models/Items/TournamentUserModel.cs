using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    /// <summary>
    /// The tournament progress as it is published for rivals ("tournamentData"), with the tournament currency
    /// </summary>
    [Serializable]
    public class TournamentUserModel : TournamentProgress
    {
        [SerializeField]
        private int currencyTournament;

        public int CurrencyTournament
        {
            get => currencyTournament;
            set => currencyTournament = value;
        }
    }
}
