/*
 * Battle-royal start parameters: passes the scene, result handler and warriors unchanged to
 * BattleSPDeathMatch and only reports the BattleRoyal type.
 */
using DZ_RPG_Engine;

namespace BattleGenerator
{
    public class BattleRoyalStartParams : BattleSPDeathMatch
    {
        public BattleRoyalStartParams(int sceneID, BattleResultHandler resultHandler, HumanCharacter[] warriors) : base(sceneID, resultHandler, warriors)
        {
        }

        public override BattleStartParamsType Type
        {
            get { return BattleStartParamsType.BattleRoyal; }
        }
    }
}
