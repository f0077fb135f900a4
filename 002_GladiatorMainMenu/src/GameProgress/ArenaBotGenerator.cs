using DZ_RPG_Engine;
using UnityEngine;

namespace GameProgress
{
    /// <summary>
    /// The rivals of an arena battle: characters of the story battles fought in the same arena
    /// </summary>
    public static class ArenaBotGenerator
    {
        public static HumanCharacter[] GenerateAll(HumanCharacter[] bots, int arenaId)
        {
            System.Collections.Generic.List<int> allCharacters = new System.Collections.Generic.List<int>();
            foreach (var v in TournamentAsset.Instance.AllBattles)
            {
                if (v.ArenaNum == arenaId + 1)
                {
                    allCharacters.AddRange(v.AllCharacters);
                }
            }

            for (int i = 0; i < bots.Length; i++)
            {
                bots[i] = RPGObjectsAsset.Instance.Npcs[allCharacters[Random.Range(0, allCharacters.Count)]].GetHuman(2);
            }
            return bots;
        }
    }
}
