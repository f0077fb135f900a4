/*
 * Lists where a profile sprite is used, explicitly numbered 0 to 9 with None at 1000, so
 * reordering lines keeps every value.
 */
namespace PeldaTia.Framework.Data.Properties
{
    public enum SpriteUsageTypes
    {
        Default = 0,
        StoreUI = 1,
        CombatUI = 2,
        DialogUI = 3,
        LeagueIcon = 4,
        OpenBox = 5,
        CloseBox = 6,
        SwordHeader = 7,
        SwordBox = 8,
        SwordOpenBox = 9,
        Icon = Default,
        IconFull = LeagueIcon,
        None = 1000
    }
}
