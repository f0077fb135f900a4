/*
 * Ranks water quality numerically from Low 0 to High 2, so numeric comparisons follow quality
 * order.
 */
namespace UnityStandardAssets.Water
{
    public enum WaterQuality
    {
        High = 2,
        Medium = 1,
        Low = 0,
    }
}
