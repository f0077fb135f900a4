/*
 * Shows the one group of objects that matches the selected item's state and hides the rest. Recalc
 * runs on enable, when the in-app manager ends, when the selection changes and when player data
 * changes. If nothing is selected, everything stays hidden. In inventory mode it picks equipped or
 * equippable. Otherwise blocked items come first; tournament items then compare the price with red
 * medals, and other items with gold.
 */
using DZ_RPG_Engine;
using Game.Framework.Systems;
using UnityEngine;

public class ShopShowObjByStatus : MonoBehaviour
{
	[SerializeField]
	GameObject[] _showGoldEnouth = new GameObject[0];

	[SerializeField]
	GameObject[] _showGoldDificit = new GameObject[0];

	[SerializeField]
	GameObject[] _showBlocked = new GameObject[0];

	[SerializeField]
	GameObject[] _canEquepe = new GameObject[0];

	[SerializeField]
	GameObject[] _equeped = new GameObject[0];

	[SerializeField]
	GameObject[] tournament = new GameObject[0];

	[SerializeField]
	GameObject[] tournamentDif = new GameObject[0];

	void OnEnable()
	{
		Recalc();
		InAppsManager.OnEndManager += Recalc;
		ShopItemDescription.OnSelectChanged += Recalc;
        PlayerDataManager.OnChangeData += Recalc;
	}

	void OnDisable()
	{
		InAppsManager.OnEndManager -= Recalc;
		ShopItemDescription.OnSelectChanged -= Recalc;
        PlayerDataManager.OnChangeData -= Recalc;
	}

	void Update()
	{

	}

	void Recalc()
	{
		HideAll();



		if (ShopItemDescription.Inst == null || ShopItemDescription.Inst.ShopBtn == null)
			return;

		if (ShopV2ItemLoader.Mode == ShopV2ItemLoader.Modes.inventory)
		{
			var rpgItem = ItemManagerAsset.GetInvetarRpgObject(ShopItemDescription.Inst.ShopBtn.ShopItem);

			if (rpgItem == null)
				return;

			// Equipped means carried by the game data's main character; an item carried by anyone
			// else counts as equippable.
			var isEuqped = rpgItem.CarredBy as HumanCharacter == GameData.GetGameData().MainCharacter;

			if (isEuqped == true)
			{
				foreach (var newObj in _equeped)
					newObj.SetActive(true);
			}
			else
			{
				foreach (var newObj in _canEquepe)
					newObj.SetActive(true);
			}

			return;
		}

		// Blocked is checked before price, so a locked item shows the blocked group even when it
		// is affordable.
		if (ShopItemDescription.Inst.ShopBtn.Blocked)
		{
			foreach (var newObj in _showBlocked)
				newObj.SetActive(true);

			return;
		}

        if (ShopItemDescription.Inst.ShopBtn.ShopItem.TournamentShop == 0)
        {
            // Example: a price of 500 against 500 gold is not a deficit, so the enough-gold group
            // shows; a price of 501 would show the deficit group.
            if (ShopItemDescription.Inst.ShopBtn.ShopItem.Price > GameData.GetGameData().CurrentGold)
            {
                foreach (var newObj in _showGoldDificit)
                    newObj.SetActive(true);
            }
            else
            {
                foreach (var newObj in _showGoldEnouth)
                    newObj.SetActive(true);
            }
        }
        else
        {
            if (ShopItemDescription.Inst.ShopBtn.ShopItem.Price > PlayerDataManager.GetCurrency(PeldaTia.Currency.MedalRed))
            {
               foreach (var newObj in tournamentDif)
                    newObj.SetActive(true);
            }
            else
            {
                foreach (var newObj in tournament)
                    newObj.SetActive(true);
            }
        }
	}

	/// <summary>
	/// Hiding every group first keeps at most one group visible after each recalculation.
	/// </summary>
	void HideAll()
	{
		foreach (var newObj in _showGoldEnouth)
			newObj.SetActive(false);

		foreach (var newObj in _showGoldDificit)
			newObj.SetActive(false);

		foreach (var newObj in _showBlocked)
			newObj.SetActive(false);

		foreach (var newObj in _canEquepe)
			newObj.SetActive(false);

		foreach (var newObj in _equeped)
			newObj.SetActive(false);

        foreach (var newObj in tournament)
            newObj.SetActive(false);

        foreach (var newObj in tournamentDif)
            newObj.SetActive(false);
	}
}
