/*
 * How tips appear: all at once, or smoothly over time.
 */
namespace TipsController
{
    public enum AppearingMode
    {
        atOnce,
        smoothly
    }
}
