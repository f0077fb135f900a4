using GameProgress;
using UnityEngine;

namespace BattleGenerator
{
    /// <summary>
    /// The story battles as the player's progress reaches them; the league is the arena of the current battle
    /// </summary>
    public static class TournamentAdapterStatic
    {
        public static int GetCurrentBattleIndex()
        {
            return Mathf.Clamp(GameData.GetGameData().CurrentProgress, 0, TournamentAsset.Instance.AllBattles.Length - 1);
        }

        public static TournamentAsset.Battle GetCurrentBattle(int offset)
        {
            return TournamentAsset.Instance.AllBattles[Mathf.Clamp(GetCurrentBattleIndex() + offset, 0, TournamentAsset.Instance.AllBattles.Length - 1)];
        }

        public static int GetCurrentLigaNum()
        {
            return GetCurrentBattle(0).ArenaNum - 1;
        }

        public static void IncreaseGameProgress(int amount)
        {
            GameData.GetGameData().CurrentProgress += amount;
            GameData.GetGameData().Save();
        }
    }
}
