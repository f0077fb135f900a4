/*
 * Sells a fixed amount of tournament currency for a fixed gold price, both set in the inspector
 * and shown on Start. With enough gold, a click opens a confirmation dialog whose text has the
 * price put in place of the {[count]} placeholder. Accepting adds the currency, deducts the gold
 * and saves both the tournament progress and the game data.
 */
using Game.Framework.Systems;
using PeldaTia;
using UnityEngine;
using UnityEngine.UI;

public class BuyTournamentCurrency : MonoBehaviour
{
	[SerializeField] private Button button;
	[SerializeField] private CanvasGroup canvasGroup;
	[SerializeField] private Text priceText;
	[SerializeField] private Text tournamentCurrencyText;
	[SerializeField] private int countTournamentCurrency;
	[SerializeField] private int priceGold;

	[SerializeField] private Transform prefabInappForDeficiencyGold;

	[SerializeField] private InAppsManager inAppsManager;

	private void Start()
	{
		priceText.text = priceGold.ToString();
		tournamentCurrencyText.text = countTournamentCurrency.ToString();
		
		button.onClick.AddListener(()=>
			{
				if (GameData.GetGameData().CurrentGold >= priceGold)
				{
					MessagesManager.ShowDialog(XLocalization.Get("purchase@approval"),
						XLocalization.Get("spend@accept").Replace("{[count]}", priceGold.ToString()),
						XLocalization.Get("GdprWithdrawYes"), XLocalization.Get("cancel"),
						accept =>
						{
							if (!accept)
								return;

							PlayerDataManager.AddCurrency(Currency.MedalRed, countTournamentCurrency);
							GameData.GetGameData().CurrentGold -= priceGold;
							PlayerDataManager.SaveProgress();
							GameData.GetGameData().Save();
						}
					);
				}
				else
				{
					// When gold is short, the missing amount is recorded, so a price of 500 with
					// 200 gold gives 300. The deficiency window then opens if a manager is
					// assigned.
					InAppsManager.difficitGold = priceGold - GameData.GetGameData().CurrentGold;
					InAppsManager.showDificitGoldMessage = true;

					if (inAppsManager != null)
					{
						inAppsManager.OpenDeficiencyGold();
					}
				}
		});
	}
}
