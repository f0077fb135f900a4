/*
 * Kinds of special reward: two starter packs and three champion titles.
 */
namespace GladiatorMainMenu
{
    public enum SpecialRewardType
    {
        StarterPackLow,
        StarterPackMedium,
        ChampionOfNeapol,
        ChampionOfRome,
        GreatGladiatorOfEmperor
    }
}
