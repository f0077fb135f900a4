/*
 * Carries the outcome of one battle from the code that ends it to the result handlers. The start
 * parameters, whether the player survived and the kill count are all fixed at construction.
 * TournamentTicketCount is the one settable value, and BattleResultHandler.Execute fills it in
 * when a death-match win earns a ticket.
 */
using DZ_RPG_Engine;

namespace BattleGenerator
{
    public class BattleResult
    {
        private BattleStartParams _startParams;
        private int _killingCount;
        private bool _isPlayerAlive = true;
        private int tournamentTicketCount;

        public BattleResult (BattleStartParams startParams, bool isPlayerAlive, int killingCount)
        {
            this._startParams = startParams;
            this._isPlayerAlive = isPlayerAlive;
            this._killingCount = killingCount;
        }

        public BattleStartParams StartParams
        {
            get
            {
                return this._startParams;
            }
        }

        public bool IsPlayerAlive
        {
            get
            {
                return this._isPlayerAlive;
            }
        }

        public int KillingCount
        {
            get { return _killingCount; }
        }

        public int TournamentTicketCount
        {
            get { return tournamentTicketCount; }
            set { tournamentTicketCount = value; }
        }
    }
}
