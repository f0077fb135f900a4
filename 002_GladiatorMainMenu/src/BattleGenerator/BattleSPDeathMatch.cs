/*
 * Start parameters for a free-for-all battle, with every fighter, the player included, in one
 * array.
 */
using DZ_RPG_Engine;

namespace BattleGenerator
{
    /// <summary>
    /// Everyone against everyone; Warriors[0] is the player
    /// </summary>
    public class BattleSPDeathMatch : BattleStartParams
    {
        private readonly HumanCharacter[] _warriors;

        public BattleSPDeathMatch(int sceneID, BattleResultHandler resultHandler, HumanCharacter[] warriors) : base(sceneID, resultHandler)
        {
            _warriors = warriors;
        }

        public override BattleStartParamsType Type
        {
            get { return BattleStartParamsType.DeathMatch; }
        }

        public override int EnemiesCount
        {
            // Everyone except the player is an enemy, so five warriors give 4 enemies.
            get { return _warriors.Length - 1; }
        }

        public HumanCharacter[] Warriors
        {
            get { return _warriors; }
        }
    }
}
