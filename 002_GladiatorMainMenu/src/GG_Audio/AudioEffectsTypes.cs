/*
 * Sound effect kinds, matched against each AudioEffect's Type when playing.
 */
namespace GG_Audio
{
    public enum AudioEffectsTypes
    {
        goldChanged,
        breakChain,
        equipArmor,
        equipWeapon
    }
}
