/*
 * Shows one tournament bonus card. Init stores a profile and fills in the icon, the localized
 * description, the amount background and the player's current amount for that target and stat,
 * tinting the text with the self or enemy color. Awake caches every child Text and Image so that
 * SetAlpha can fade the whole card, and wires the select button. A click raises OnSelected once
 * and enlarges the card. The card then stays locked until the owner calls Deselect, which restores
 * its scale and lets it be picked again.
 */
using System;
using Game.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
	public class BonusElementView : MonoBehaviour
	{
		[SerializeField]
		private Image bonusCardImage;
		[SerializeField]
		private Text bonusCardText;
		[SerializeField]
		private Button selectButton;
		[SerializeField]
		private Color selfBonusColor;
		[SerializeField]
		private Color enemyBonusColor;
		[SerializeField]
		private Image amountBackImage;
		[SerializeField]
		private Text amountText;
		[SerializeField]
		private Sprite selfBonusAmountBack;
		[SerializeField]
		private Sprite enemyBonusAmountBack;

		private TournamentBonusProfile profile;
		private bool selected;
		/// <summary>
		/// Filled once in Awake, so children added later are not faded by SetAlpha.
		/// </summary>
		private Text[] texts;
		private Image[] images;

		public TournamentBonusProfile Profile
		{
			get{ return profile; }
		}

		/// <summary>
		/// Raised with this view on the first click only; later clicks are ignored until Deselect
		/// clears the flag.
		/// </summary>
		public event Action<BonusElementView> OnSelected;

		private void Awake()
		{
			InitFields ();
			InitCommandButtons();
		}

		private void InitFields ()
		{
			texts = GetComponentsInChildren<Text>();
			images = GetComponentsInChildren<Image>();
		}

		private void InitCommandButtons()
		{
			if (selectButton == null)
			{
				return;
			}

			selectButton.onClick.AddListener(Select);
		}

		private void Select()
		{
			if (selected)
			{
				return;
			}

			selected = true;

			if (OnSelected != null)
			{
				OnSelected (this);
			}

			LaunchSelectAnimation ();
		}

		private void LaunchSelectAnimation()
		{
			transform.localScale = Vector3.one * 1.1f;
		}

		public void Init(TournamentBonusProfile profile)
		{
			this.profile = profile;
			UpdateView ();
		}

		private void UpdateView ()
		{
			// A null profile, as passed for hidden slots, leaves the previous visuals untouched.
			if (profile == null)
			{
				return;
			}

			UpdateCardImage ();
			UpdateCardText ();
			UpdateAmountBack ();
			UpdateAmount ();
		}

		private void UpdateCardImage ()
		{
			bonusCardImage.sprite = profile.GetSprite (PeldaTia.Framework.Data.Properties.SpriteUsageTypes.Icon);
		}

		private void UpdateCardText ()
		{
			bonusCardText.text = XLocalization.Get(profile.Description);

			// A target other than Me or Enemy keeps whatever color the text already had.
			if (profile.TournamentBonusModel.TargetType == TargetType.Me)
			{
				bonusCardText.color = selfBonusColor;
			}

			if (profile.TournamentBonusModel.TargetType == TargetType.Enemy)
			{
				bonusCardText.color = enemyBonusColor;
			}
		}

		private void UpdateAmountBack ()
		{
			if (amountBackImage == null)
			{
				return;
			}

			if (profile.TournamentBonusModel.TargetType == TargetType.Me)
			{
				amountBackImage.sprite = selfBonusAmountBack;
			}

			if (profile.TournamentBonusModel.TargetType == TargetType.Enemy)
			{
				amountBackImage.sprite = enemyBonusAmountBack;
			}
		}

		private void UpdateAmount ()
		{
			if (amountText == null)
			{
				return;
			}

			// The stored amount is cast to int, so any fractional part is dropped before display.
			int amount = (int)PlayerDataManager.GetCurrentTournamentUser().GetBonusAmount (profile.TournamentBonusModel.TargetType, profile.TournamentBonusModel.StatType);

			amountText.text = amount.ToString();

			if (profile.TournamentBonusModel.TargetType == TargetType.Me)
			{
				amountText.color = selfBonusColor;
			}

			if (profile.TournamentBonusModel.TargetType == TargetType.Enemy)
			{
				amountText.color = enemyBonusColor;
			}
		}

		public void Deselect()
		{
			selected = false;
			CancelSelectAnimations ();
		}

		private void CancelSelectAnimations()
		{
			transform.localScale = Vector3.one;
		}

		/// <summary>
		/// Keeps each color's RGB and replaces only alpha. The Update methods assign full colors,
		/// so calling them afterwards overrides the fade on the tinted texts.
		/// </summary>
		public void SetAlpha(float value)
		{
			if (texts != null)
			{
				foreach(var text in texts)
				{
					text.color = new Color(text.color.r, text.color.g, text.color.b, value);
				}
			}

			if (images != null)
			{
				foreach(var image in images)
				{
					image.color = new Color(image.color.r, image.color.g, image.color.b, value);
				}
			}
		}
	}
}
