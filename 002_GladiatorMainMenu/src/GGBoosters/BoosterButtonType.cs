/*
 * Booster button kinds, one for the arena and one for the tournament.
 */
namespace GGBoosters
{
    public enum BoosterButtonType
    {
        Arena,
        Tournament
    }
}
