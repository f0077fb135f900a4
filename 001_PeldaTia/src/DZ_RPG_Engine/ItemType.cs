/*
 * Item categories returned by ConvertToItemType: three weapon grips and armor.
 */
namespace DZ_RPG_Engine
{
    public enum ItemType
    {
        oneHand, twoHand, shield, armor
    }
}
