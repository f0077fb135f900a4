/*
 * Handles the two buttons for the selected shop item. Buying charges red medals for tournament
 * items and gold otherwise, creates and records the item, clothes and saves the character, then
 * destroys the list entry and clears the selection. The deficit button either opens the gold
 * in-app prefab with the missing amount or switches to tab 1 for tournament items. Init runs on
 * enable and on every selection change.
 */
using UnityEngine;
using UnityEngine.UI;
using DZ_RPG_Engine;
using Game.Framework.Systems;

[RequireComponent(typeof(Image))]
public class BuyBtnController : MonoBehaviour
{
    [SerializeField]
    private Button _buyBtn;

    [SerializeField]
    Button _buyGoldBtn;

    [SerializeField]
    private Transform _prefubInapForDificitGold;

    void Start()
	{
        _buyBtn.onClick.AddListener(BuyItemClick);
        _buyGoldBtn.onClick.AddListener(BuyDificitGoldClick);
	}

	void OnEnable()
	{
		Init();
		ShopItemDescription.OnSelectChanged += Init;
	}

	void OnDisable()
	{
		ShopItemDescription.OnSelectChanged -= Init;
	}

	void Init()
	{
		if (ShopItemDescription.Inst == null 
			|| ShopItemDescription.Inst.ShopBtn == null 
			|| ShopItemDescription.Inst.ShopBtn.Blocked)
			return;


		var isGlodDeficit = ShopItemDescription.Inst.ShopBtn.ShopItem.Price > GameData.GetGameData().CurrentGold;
	}

	void BuyItemClick()
	{
		
		MediatorUnityAnalytics.SendEvent("Market_Buy_" + ShopItemDescription.Inst.ShopBtn.ShopItem.ItemName, AnalyticEventOnBtnUp.dictionryForAnalityc);
		// The character is unloaded before the new item is generated, then clothed with it and
		// saved.
		StaticCharacterCustomizator.Unload();

		if (ShopItemDescription.Inst.ShopBtn.ShopItem.TournamentShop == 1)
		{
			PlayerDataManager.RemoveCurrency(PeldaTia.Currency.MedalRed, ShopItemDescription.Inst.ShopBtn.ShopItem.Price);
			PlayerDataManager.SaveProgress();
		}
		else
			GameData.GetGameData().CurrentGold -= ShopItemDescription.Inst.ShopBtn.ShopItem.Price;

		var rpgItem = ItemManagerAsset.GenerateRpgObject(ShopItemDescription.Inst.ShopBtn.ShopItem);

		GameData.GetGameData().AddPurchasedItem(rpgItem);

		StaticCharacterCustomizator.ClothObject(rpgItem);
		StaticCharacterCustomizator.Save();

		// Destroy takes effect at the end of the frame, so Deselect can still clear the entry's
		// highlight.
		Destroy(ShopItemDescription.Inst.ShopBtn.gameObject);
		ShopItemDescription.Inst.Deselect();
	}

	void BuyDificitGoldClick()
	{
        if (ShopItemDescription.Inst.ShopBtn.ShopItem.TournamentShop == 0)
        {
            // Example: a price of 500 with 320 gold stores a deficit of 180 for the in-app window.
            InAppsManager.difficitGold = ShopItemDescription.Inst.ShopBtn.ShopItem.Price - GameData.GetGameData().CurrentGold;
            InAppsManager.showDificitGoldMessage = true;

            Instantiate(_prefubInapForDificitGold);
        }
        else
        {
            ShopV2TabPanel.SetPanelIndex(1);
        }
	}
}
