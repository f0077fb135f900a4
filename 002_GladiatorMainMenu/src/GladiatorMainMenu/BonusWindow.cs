/*
 * On Start, lists every tournament bonus the player currently holds. For each bonus profile in the
 * tournament settings with a nonzero amount, it spawns a card view under the buff container for Me
 * targets or under the debuff container for Enemy targets. It then finds the summary label with
 * the same stat and target, shows it with the amount, and hides it when the amount is zero.
 */
using System.Collections.Generic;
using Game.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace GladiatorMainMenu
{
	public class BonusWindow : MonoBehaviour
	{
		[SerializeField]
		private BonusElementView bonusElementPrefab;

		[SerializeField]
		private RectTransform buffBonusesContainer;
		[SerializeField]
		private RectTransform debuffBonusesContainer;

		[SerializeField]
		private List<BonusStatChangeView> bonusStatChangeViews;

		private void Start()
		{
			List<TournamentBonusProfile> bonusProfiles = PlayerDataManager.GetProfileTournament().TournamentSettingsModel.TournamentBonusesProfiles;

			foreach(var bonus in bonusProfiles)
			{
				int amount = (int)PlayerDataManager.GetCurrentTournamentUser ().GetBonusAmount (bonus.TournamentBonusModel.TargetType, bonus.TournamentBonusModel.StatType);

				// The amount is truncated to int first, so a total such as 0.5 becomes 0 and gets
				// no card.
				if (amount != 0)
				{
					RectTransform container = null;

					if (bonus.TournamentBonusModel.TargetType == TargetType.Me)
					{
						container = buffBonusesContainer;
					}

					if (bonus.TournamentBonusModel.TargetType == TargetType.Enemy)
					{
						container = debuffBonusesContainer;
					}
						
					var bonusInstance = Instantiate (bonusElementPrefab, container);
					bonusInstance.Init (bonus);
				}

				var changeView = bonusStatChangeViews.Find (x => x.StatType == bonus.TournamentBonusModel.StatType && x.TargetType == bonus.TournamentBonusModel.TargetType);

				if (changeView != null)
				{
					changeView.gameObject.SetActive (amount != 0);
					changeView.AmountText.text = amount.ToString ();
				}
			}
		}
	}
}
