/*
 * Replaces the base gold reward with tournament points for battle-royal rounds. Execute gives one
 * point plus one per kill, and two more if the player survived. It adds them both as red medals
 * and to the current tournament user's point count, grants a bonus pack for each threshold the new
 * total crosses, and saves. It sends no analytics and never sets the base class's saved gold, so
 * the inherited Reverse has nothing to undo.
 */
using Game.Framework.Systems;

namespace BattleGenerator
{
    public class BattleRoyalResultHandler : BattleResultHandler
    {
        public BattleRoyalResultHandler(int fragsGoldMultiplier, int goldForWin, int difficulty, int gameProgress, bool restarted = false) : base(fragsGoldMultiplier, goldForWin, difficulty, gameProgress, restarted)
        {

        }

        public override void Execute(BattleResult result)
        {
            // For example, 3 kills with the player alive give 3 + 1 + 2 = 6 points.
            int points = result.KillingCount + 1;
            
            if(result.IsPlayerAlive) points += 2;

            PlayerDataManager.AddCurrency(PeldaTia.Currency.MedalRed, points);
            int oldPoints = PlayerDataManager.GetCurrentTournamentUser().CountPoint;

            PlayerDataManager.GetCurrentTournamentUser().CountPoint += points;
            int newPoints = oldPoints + points;

            int prevBonuses = BonusesForPoints(oldPoints);
            int newBonuses = BonusesForPoints(newPoints);

            // Only newly crossed thresholds count: going from 4 to 10 points gives
            // BonusesForPoints values of 1 and then 2, so one pack is added.
            int acessBonuses = newBonuses - prevBonuses;
            PlayerDataManager.GetCurrentTournamentUser().CountTakeBonusPack += acessBonuses;

            PlayerDataManager.SaveProgress();
        }

        /// <summary>
        /// Counts bonus thresholds reached at a point total: 1, 6, 16, then every further 15 (31,
        /// 46, ...). For 16: passing zero gives 1 and leaves 15, the 5 step gives 1 and leaves 10,
        /// the 10 step gives 1 and leaves 0, for 3 in total. Zero or negative totals give 0.
        /// </summary>
        private int BonusesForPoints(int points)
        {
            int retVal = 0;
            if (points > 0)
            {
                points--;
                retVal++;
            }
            if (points >= 5)
            {
                points -= 5;
                retVal++;
            }

            if (points >= 10)
            {
                points -= 10;
                retVal++;
            }

            retVal += points / 15;
            return retVal;
        }
    }
}
