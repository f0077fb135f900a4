/*
 * Battle kinds that a BattleStartParams reports through its Type property.
 */
namespace BattleGenerator
{
    public enum BattleStartParamsType
    {
        DeathMatch,
        BattleRoyal,
        CommandMatch
    }
}
