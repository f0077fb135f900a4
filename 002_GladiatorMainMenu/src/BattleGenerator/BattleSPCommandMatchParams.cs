/*
 * Start parameters for a team battle: keeps the teams as an array of character arrays and counts
 * as enemies every fighter on a team that has no player-controlled character.
 */
using System.Linq;
using DZ_RPG_Engine;

namespace BattleGenerator
{
    /// <summary>
    /// Teams against each other; each array of Wariors is one fraction
    /// </summary>
    public class BattleSPCommandMatchParams : BattleStartParams
    {
        /// <summary>
        /// Each inner array is one team.
        /// </summary>
        private readonly HumanCharacter[][] _wariors;

        public BattleSPCommandMatchParams(int sceneID, BattleResultHandler resultHandler, HumanCharacter[][] wariors) : base(sceneID, resultHandler)
        {
            _wariors = wariors;
        }

        public override BattleStartParamsType Type
        {
            get { return BattleStartParamsType.CommandMatch; }
        }

        public override int EnemiesCount
        {
            // Teams of 3 (one player-controlled), 4 and 2 give 4 + 2 = 6, so the player's allies
            // are left out; an empty team adds 0.
            get { return _wariors.Where(team => !team.Any(hum => hum.ControlledByPlayer)).Sum(team => team.Length); }
        }

        public HumanCharacter[][] Wariors
        {
            get { return _wariors; }
        }
    }
}
