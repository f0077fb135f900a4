/*
 * Fills a shop tab with item entries: either items still for sale or items the player already
 * owns. Start reads the current tab index from the ShopV2TabPanel under the same root and sets the
 * static mode, type filters and tournament flag. Load then runs after a 0.1 second delay, clears
 * earlier entries and dispatches to the shop or inventory loader. Both loaders read
 * ItemManagerAsset's item list and instantiate one BtnPurchaceItem per item.
 */
using System.Collections.Generic;
using System.Linq;
using DZ_RPG_Engine;
using UnityEngine;

public class ShopV2ItemLoader : MonoBehaviour {

    public enum Modes { shop, inventory }

    [SerializeField] private BtnPurchaceItem _prefubForShop;
    [SerializeField] private RectTransform _prefubForInventory;


    /// <summary>
    /// These fields are static, so the mode, Filters and TournamentShop set by the latest Start are
    /// shared by all instances and exposed through Mode.
    /// </summary>
    private static Modes _mode = Modes.shop;
    public static Modes Mode { get { return _mode; } }
    /// <summary>
    /// ItemTypes to load
    /// </summary>
    private static ItemType[] Filters = new ItemType[0];

    private static bool TournamentShop = false;

    private List<GameObject> _loadedItems = new List<GameObject>();

    private void Start()
    {
        TournamentShop = false;
        // определение режима
        var root = transform.root;
        var tabs = root.GetComponentInChildren<ShopV2TabPanel>();
        // Tab 2 is the tournament shop with all four item types, tab 3 sells one- and two-handed
        // weapons, and tab 4 sells shields and armor. Any other index, including -1, shows the
        // inventory.
        switch (tabs.CurrentWindowIndex)
        {
            case 2:
                _mode = Modes.shop;
                Filters = new ItemType[] { ItemType.oneHand, ItemType.twoHand,
                     ItemType.shield, ItemType.armor };
                TournamentShop = true;
                break;
            case 3:
                _mode = Modes.shop;
                Filters = new ItemType[] { ItemType.oneHand, ItemType.twoHand };
                break;
            case 4:
                _mode = Modes.shop;
                Filters = new ItemType[] { ItemType.shield, ItemType.armor };
                break;
            default:
                _mode = Modes.inventory;
                Filters = new ItemType[] { ItemType.oneHand, ItemType.twoHand,
                     ItemType.shield, ItemType.armor };
                break;
        }
        // Load is called by name through Invoke, so renaming the method breaks this call without a
        // compile error.
        Invoke("Load", 0.1f);
    }

    private void Update() {
    }


    private void Load() {
        // Entries from an earlier Load are destroyed first; the null check skips objects already
        // destroyed elsewhere.
        foreach (GameObject go in _loadedItems) {
            if (go != null)
                Destroy(go);
        }
        _loadedItems.Clear();

        switch (_mode) {
            case Modes.shop:
                LoadShopMode();
                break;
            case Modes.inventory:
                LoadInvetoryMode();
                break;
        }
    }

    private void LoadShopMode() {

        List<ItemManagerAsset.Items> _purchaseble = new List<ItemManagerAsset.Items>();
        foreach (ItemManagerAsset.Items item in ItemManagerAsset.Instance.AllItems) {
            // фильтруем конкур
            if (TournamentShop) {
                // The tournament flag must match exactly: 1 for the tournament shop and 0 for the
                // regular shop. Items with any other value appear in neither.
                if (item.TournamentShop != 1)
                    continue;
            }
            else {
                if (item.TournamentShop != 0)
                    continue;
            }

            // filtering
            if (!FilterCopetetive(item.ItemInnerType))
                continue;

            // убираем приобретенные
            if (OlreadyPurchased(item))
                continue;

            //добавляем
            _purchaseble.Add(item);
        }
        _purchaseble = _purchaseble.OrderBy(x => x.Price).ToList();
        // OrderBy is stable, so the result is sorted by RequiredRating with ties kept in price
        // order. For example, ratings 100/100/50 with prices 30/10/5 become (50,5), (100,10),
        // (100,30).
        _purchaseble = _purchaseble.OrderBy(x => x.RequiredRating).ToList(); //минимальное значение рейтинга(ELO),необходимое для доступного приобретения предмета
        
        foreach (ItemManagerAsset.Items item in _purchaseble) {
            var inst = Instantiate(_prefubForShop, transform);
            _loadedItems.Add(inst.gameObject);
            inst.Init(item);
        }
    }

    private void LoadInvetoryMode() {
        List<ItemManagerAsset.Items> _purchaseble = new List<ItemManagerAsset.Items>();
        foreach (ItemManagerAsset.Items item in ItemManagerAsset.Instance.AllItems) {
            if (OlreadyPurchased(item)) {
                //добавляем
                _purchaseble.Add(item);
            }
        }
        // Owned items are listed most expensive first; Filters and the tournament flag are not
        // applied in this mode.
        _purchaseble = _purchaseble.OrderByDescending(x => x.Price).ToList();
        foreach (ItemManagerAsset.Items item in _purchaseble) {
            var inst = Instantiate(_prefubForShop, transform);
            _loadedItems.Add(inst.gameObject);
            // инстанц
            inst.Init(item);
        }
    }


    /// <summary>
    /// Фильтрация элементов по фильтрам перед оживлением в шоп
    /// </summary>
    /// <param name="iType"></param>
    /// <returns></returns>
    private bool FilterCopetetive(ItemType iType) {
        foreach (ItemType filter in Filters) {
            if (filter == iType)
                return true;
        }
        return false;
    }

    /// <summary>
    /// проверка пункта призотврения
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    private bool OlreadyPurchased(ItemManagerAsset.Items item) {
        // The purchased list is fetched again on every call, which means once per catalog item.
        var purchused = GameData.GetGameData().GetPurchasedItems();
        foreach (RPGGameObject purchasedItem in purchused) {
            // An item counts as owned only when its type matches the converted type and its
            // SubType matches the purchased object's Appearance.
            if (item.ItemInnerType == ExtensionItemType.ConvertToItemType(purchasedItem)
                && item.SubType == purchasedItem.Appearance)
                return true;
        }
        return false;
    }
}
