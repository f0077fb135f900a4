/*
 * On start, offers the starter packs at most once while the app runs. It does so only while the
 * static Shows counter is zero and no non-consumable purchase is recorded. It builds a list of
 * pack reward types and shows the special-pack window through MainMenuManager with that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstOpenGoldPanel : MonoBehaviour
{
	[SerializeField]
	GameObject specPackPrefub;

	public static int Shows = 0;
	void Start()
	{
		if (Shows < 1 && GameData.GetGameData().ComplitedNonConcumeblePurchases.Count == 0)
		{
			var config = new GladiatorMainMenu.UiPanelArgs();
			var rewardTypes = new List<GladiatorMainMenu.SpecialRewardType>();
			var confirmedPurchases = GameData.GetGameData().ComplitedNonConcumeblePurchases;

			if (confirmedPurchases.Find(x => x.Equals("com.lornemex.gg.start.pack.low")) == null)
				rewardTypes.Add(GladiatorMainMenu.SpecialRewardType.StarterPackLow);

			if (confirmedPurchases.Find(x => x.Equals("com.lornemex.gg.start.pack.low")) == null)
				rewardTypes.Add(GladiatorMainMenu.SpecialRewardType.StarterPackMedium);

			if (rewardTypes.Count > 0)
			{
				config.specialRewardTypes = rewardTypes;
				GladiatorMainMenu.MainMenuManager.Inst.ShowWindow(specPackPrefub.GetComponent<RectTransform>(), config);
			}

			// Counted even when no window was shown, so the check runs only once.
			Shows++;
		}
	}
}
