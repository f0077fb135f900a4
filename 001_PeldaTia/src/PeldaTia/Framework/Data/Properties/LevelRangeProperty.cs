/*
 * Serializable minimum/maximum level pair, stored as the first and second values of the tuple
 * base.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class LevelRangeProperty : TupleDuoBlueprint<int, int>
    {
        public LevelRangeProperty()
        {
        }

        public LevelRangeProperty(int minLevel, int maxLevel) : base(minLevel, maxLevel)
        {
        }

        /// <summary>
        /// With only a minimum, the maximum becomes ConstsRepository.MaxLevelCap, so
        /// LevelRangeProperty(3) spans 3 to the cap.
        /// </summary>
        public LevelRangeProperty(int minLevel)
        {
            first = minLevel;
            second = ConstsRepository.MaxLevelCap;
        }
    }
}
