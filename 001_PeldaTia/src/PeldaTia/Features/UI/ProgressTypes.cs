/*
 * Distinguishes two progress modes, Fake as 0 and Real as 1.
 */
namespace PeldaTia.Features.UI
{
    public enum ProgressTypes
    {
        Fake,
        Real
    }
}
