/*
 * None is 1000 while New restarts at 0, making Sale 1 and BestDeal 3.
 */
namespace PeldaTia
{
    public enum StoreStickers
    {
        None = 1000,
        New = 0,
        Sale,
        Event,
        BestDeal
    }
}
