namespace DZ_RPG_Engine
{
    /// <summary>
    /// Weapon kinds; the grips oneHand, twoHand and shield stand for Sword, BothHand and Shield
    /// </summary>
    public enum WeaponType
    {
        Sword, Spear, Bow, Shield, BothHand, Fist,
        oneHand = Sword, twoHand = BothHand, shield = Shield
    }
}
