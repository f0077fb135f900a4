/*
 * When the equip button is clicked, equips the owned item selected in ShopItemDescription. The
 * character is unloaded, clothed with the item and saved, and a sound plays. Raising
 * OnSelectChanged then makes listeners such as ShopShowObjByStatus redraw.
 */
using DZ_RPG_Engine;
using GG_Audio;
using UnityEngine;
using UnityEngine.UI;

public class InventoryController : MonoBehaviour
{
    [SerializeField]
    private Button _equipBtn;

    private void Start()
    {
        _equipBtn.onClick.AddListener(Eqip);
    }

    private void Eqip()
    {
        StaticCharacterCustomizator.Unload();

        RPGGameObject go = ItemManagerAsset.GetInvetarRpgObject(ShopItemDescription.Inst.ShopBtn.ShopItem);

        StaticCharacterCustomizator.ClothObject(go);
        // Armor and shields play the armor sound; every other type plays the weapon sound.
        switch (ExtensionItemType.ConvertToItemType(go))
        {
            case (ItemType.armor):
            case (ItemType.shield):
                AudioEffectAsset.Inst.Play(AudioEffectsTypes.equipArmor);
                break;
            default:
                AudioEffectAsset.Inst.Play(AudioEffectsTypes.equipWeapon);
                break;
        }

        StaticCharacterCustomizator.Save();

        if (ShopItemDescription.OnSelectChanged != null)
            ShopItemDescription.OnSelectChanged();
    }
}
