/*
 * Lists currencies numbered 0 to 5; None is 1000, so default(Currency) is Gold.
 */
namespace PeldaTia
{
    public enum Currency
    {
        Gold,
        MedalRed,
        MedalBlue,
        InApp,
        AdsToken,
        BattlePass,

        None = 1000
    }
}
