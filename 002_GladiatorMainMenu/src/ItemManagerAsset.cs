using System;
using System.Collections.Generic;
using DZ_RPG_Engine;
using UnityEngine;

/// <summary>
/// The armory's item list: what the shops sell, for which league and currency, and the RPG object each item is
/// </summary>
public class ItemManagerAsset : ScriptableObject
{
    [Serializable]
    public class Items
    {
        public Sprite Icon;
        public string ItemName;
        public int Price;
        public int TournamentShop;
        public int RequiredRating = 1;
        public ItemType ItemInnerType;
        public int SubType;
    }

    private static ItemManagerAsset instance;

    public List<Items> AllItems = new List<Items>();

    public static ItemManagerAsset Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<ItemManagerAsset>("ItemManagerAsset");
            }
            return instance;
        }
    }

    /// <summary>
    /// The player's own copy of the item, or null when it is not bought
    /// </summary>
    public static RPGGameObject GetInvetarRpgObject(Items item)
    {
        return Array.Find(GameData.GetGameData().GetPurchasedItems(), rpgObject => rpgObject.ConvertToItemType() == item.ItemInnerType && rpgObject.Appearance == item.SubType);
    }

    public static RPGGameObject GenerateRpgObject(Items item)
    {
        switch (item.ItemInnerType)
        {
            case ItemType.armor:
                return RPGObjectsAsset.Instance.GetCloth(item.SubType);
            case ItemType.twoHand:
                return RPGObjectsAsset.Instance.GetWeapon(item.SubType, WeaponType.twoHand);
            case ItemType.shield:
                return RPGObjectsAsset.Instance.GetWeapon(item.SubType, WeaponType.shield);
            default:
                return RPGObjectsAsset.Instance.GetWeapon(item.SubType, WeaponType.oneHand);
        }
    }
}
