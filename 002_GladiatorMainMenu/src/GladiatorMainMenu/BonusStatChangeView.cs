/*
 * Holds the stat and target pair set in the inspector that a summary label stands for, plus the
 * Text that BonusWindow fills with the player's amount for that pair.
 */
using PeldaTia;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
	public class BonusStatChangeView : MonoBehaviour
	{
		[SerializeField]
		private StatType statType;
		[SerializeField]
		private TargetType targetType;
		[SerializeField]
		private Text amountText;

		public StatType StatType
		{
			get{ return statType; }
		}

		public TargetType TargetType
		{
			get{ return targetType; }
		}

		public Text AmountText
		{
			get{ return amountText; }
		}
	}
}
