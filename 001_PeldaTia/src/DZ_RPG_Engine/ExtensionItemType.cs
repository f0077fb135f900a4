/*
 * Maps an RPG object to its item category: a weapon by its grip, and anything that is not a
 * Weapon, null included, to armor.
 */
namespace DZ_RPG_Engine
{
    public static class ExtensionItemType
    {
        public static ItemType ConvertToItemType(this RPGGameObject rpgGameObject)
        {
            if (rpgGameObject is Weapon weapon)
            {
                switch (weapon.Weapon_Type)
                {
                    case WeaponType.twoHand:
                        return ItemType.twoHand;
                    case WeaponType.shield:
                        return ItemType.shield;
                    // Spear, Bow and Fist have no grip alias, so they also count as one-hand.
                    default:
                        return ItemType.oneHand;
                }
            }

            return ItemType.armor;
        }
    }
}
