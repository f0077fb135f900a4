/*
 * Holds two shared integer constants: a starting list size of 10 and a level cap of 100.
 */
namespace PeldaTia
{
    public static class ConstsRepository
    {
        public const int ListInitialCount = 10;
        public const int MaxLevelCap = 100;
    }
}
