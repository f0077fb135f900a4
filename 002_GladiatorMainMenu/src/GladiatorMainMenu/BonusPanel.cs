/*
 * Runs the pick-one-card screen for a tournament bonus pack of up to three cards. Awake records
 * the three card views' world positions as slot anchors, loads the pack into the views, subscribes
 * to their selection and tweens the cards outward from the middle slot. Selecting a card moves a
 * single shared frame onto it and enables the take button. Taking the card charges gold according
 * to how many cards remain, stores the bonus, removes it from the pack and lays out the rest
 * again. Positions, the back button and the price panels all derive from the current pack size,
 * which is read fresh from the player data on every access.
 */
using System;
using System.Collections.Generic;
using Game.Framework.Systems;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
	public class BonusPanel : MonoBehaviour
	{
		[SerializeField]
		private RectTransform selectionFramePrefab;
		private RectTransform selectionFrameInstance;
		[SerializeField]
		private RectTransform dificitGoldPanelPrefab;

		[SerializeField]
		private List<BonusElementView> bonusElements;

		/// <summary>
		/// The card picked right now; there is only one at a time, and the previous one is
		/// deselected when another raises OnSelected.
		/// </summary>
		private BonusElementView selected;

		[SerializeField]
		private Button backButton;
		[SerializeField]
		private Button takeBonusButton;

		[SerializeField]
		private RectTransform[] bonusGoldPanels;

		private List<TournamentBonusProfile> BonusData
		{
			get{ return PlayerDataManager.GetCurrentTournamentUser().LastBonusPackProfiles; }
		}

		/// <summary>
		/// Slot anchors captured from the scene layout in Awake. Index 1 is the centre slot, used
		/// by a single card and as the start point of the appear tween.
		/// </summary>
		private List<Vector3> bonusElementPositions = new List<Vector3>();

		[SerializeField]
		private float heightAnimation = 100;

		private void Awake ()
		{
			Init ();
		}

		private void Init()
		{
			InitFields ();
			InitBonusElements ();
			SubscribeToBonusElements ();
			InitCommandButtons ();
			UpdateView ();
			// Runs after InitFields because the tween and the layout read the captured anchors.
			LaunchAppearAnimation ();
		}

		private void InitFields ()
		{
			bonusElementPositions.Clear ();

			for (int i = 0; i < bonusElements.Count; i++)
			{
				bonusElementPositions.Add (bonusElements [i].transform.position);
			}
		}

		private void InitBonusElements()
		{
			for(int i = 0; i < bonusElements.Count; i++)
			{
				// Views beyond the pack size get a null profile and are hidden, so with two cards
				// left the third view disappears.
				if (i < BonusData.Count)
				{
					bonusElements [i].Init(BonusData[i]);
					bonusElements [i].gameObject.SetActive (true);
				}
				else
				{
					bonusElements [i].Init(null);
					bonusElements [i].gameObject.SetActive (false);
				}
			}
		}

		private void SubscribeToBonusElements()
		{
			foreach(var bonus in bonusElements)
			{
				bonus.OnSelected += OnSelectedBonusElement;
			}
		}

		private void OnSelectedBonusElement(BonusElementView newSelected)
		{
			if (selected != null)
			{
				selected.Deselect ();
			}

			selected = newSelected;

			SetSelectionFrame (newSelected);

			UpdateView ();
		}

		private void SetSelectionFrame(BonusElementView selected)
		{
			if (selected != null)
			{
				if (selectionFrameInstance != null)
				{
					selectionFrameInstance.gameObject.SetActive (true);

					// The frame keeps its local offset when moved. SetParent keeps the world
					// position, so the local position is restored afterwards to put the frame at
					// the same spot on the new card.
					Vector3 pos = selectionFrameInstance.localPosition;
					selectionFrameInstance.SetParent(selected.transform);
					selectionFrameInstance.localPosition = pos;
				}
				else
				{
					selectionFrameInstance = Instantiate(selectionFramePrefab, selected.transform);
				}

			}
			else
			{
				if (selectionFrameInstance != null)
				{
					selectionFrameInstance.gameObject.SetActive (false);
				}
			}
		}

		private void InitCommandButtons()
		{
			backButton.onClick.AddListener(CloseBonusPanel);
			takeBonusButton.onClick.AddListener(TakeBonus);
		}

		private void LaunchAppearAnimation()
		{
			LeanTween.cancel (gameObject);
			OnAppearAnimationUpdate (0);
			LeanTween.value (gameObject, OnAppearAnimationUpdate, 0, 1, 0.7f).setEaseInOutQuart ().setOnComplete (UpdateView);
		}

		private void OnAppearAnimationUpdate (float value)
		{
			// Always drives exactly three views, so the list must hold at least three.
			for (int i = 0; i < 3; i++)
			{
				bonusElements [i].transform.localScale = Vector3.one * value;
				// The offset rises and falls once. A value of 0 or 1 gives 0. A value of 0.5 gives
				// |0.5 - 0| = 0.5, which times 2 times the default height of 100 lifts the card
				// 100 units at the halfway point.
				Vector3 heightOffset = Vector3.up * heightAnimation * 2 * Mathf.Abs (0.5f - Mathf.Abs (0.5f - value));
				// Moves the card in a straight line from the centre anchor to its final layout
				// position, plus the arc.
				bonusElements [i].transform.position = bonusElementPositions [1] + (GetElementPosition (i) - bonusElementPositions [1]) * value + heightOffset;
				bonusElements [i].SetAlpha (value);
			}
		}

		public void CloseBonusPanel()
		{
			// Only leaves once at least one card of the pack has been taken. With three cards
			// remaining the player must pick first, which matches the hidden back button.
			if (BonusData.Count < 3)
			{
				MainMenuManager.Inst.ShowPrevWindow ();
			}
		}

		private void TakeBonus()
		{
			if (selected == null || selected.Profile == null)
			{
				return;
			}

			// Three cards remaining means this is the pack's first pick, which costs no gold and
			// decrements CountTakeBonusPack.
			if (BonusData.Count > 2)
			{
				PlayerDataManager.GetCurrentTournamentUser ().CountTakeBonusPack--;
			}

			int dificitGold = 0;
			// The second pick costs 2000 gold and the third costs 4000. With 1500 gold and two
			// cards left, the stored shortfall is 2000 - 1500 = 500, the deficit panel opens and
			// nothing is taken.
			if (BonusData.Count == 2) {
				dificitGold = 2000;
				if (GameData.GetGameData ().CurrentGold < dificitGold) {
					InAppsManager.difficitGold = dificitGold - GameData.GetGameData ().CurrentGold;
					InAppsManager.showDificitGoldMessage = true;
					Instantiate (dificitGoldPanelPrefab); //Open panel deficit gold
					return;
				} else {
					GameData.GetGameData().CurrentGold -= dificitGold;
					GameData.GetGameData ().Save ();
				}
			}

			if (BonusData.Count == 1) {
				dificitGold = 4000;
				if (GameData.GetGameData ().CurrentGold < dificitGold) {
					InAppsManager.difficitGold = dificitGold - GameData.GetGameData ().CurrentGold;
					InAppsManager.showDificitGoldMessage = true;
					Instantiate (dificitGoldPanelPrefab); //Open panel deficit gold
					return;
				} else {
					GameData.GetGameData().CurrentGold -= dificitGold;
					GameData.GetGameData ().Save ();
				}
			}

			// The bonus is added before it is removed from the pack, and progress is saved before
			// the views are rebuilt from the shorter pack.
			PlayerDataManager.GetCurrentTournamentUser().AddTournamentBonus(selected.Profile);
			PlayerDataManager.GetCurrentTournamentUser ().RemoveBonusFromLastPack (selected.Profile);
			PlayerDataManager.SaveProgress ();

			InitBonusElements ();

			selected.Deselect ();
			SetSelectionFrame(null);
			selected = null;

			UpdateView ();

			// After the last card is taken the count is below 3, so CloseBonusPanel returns to the
			// previous window.
			if (BonusData.Count < 1)
			{
				CloseBonusPanel ();
			}
		}

		private void UnsubscribeToBonusElements()
		{
			foreach(var bonus in bonusElements)
			{
				bonus.OnSelected -= OnSelectedBonusElement;
			}
		}

		private void OnDisable()
		{
			LeanTween.cancel (gameObject);
		}

		private void OnDestroy()
		{
			UnsubscribeToBonusElements ();
		}

		private void UpdateView()
		{
			UpdateBonusElementPositions ();
			UpdateCommandButtons ();
		}

		private void UpdateBonusElementPositions()
		{
			bonusElements[0].transform.position = GetElementPosition(0);
			bonusElements[1].transform.position = GetElementPosition(1);
			bonusElements[2].transform.position = GetElementPosition(2);
		}

		private Vector3 GetElementPosition(int elementIndex)
		{
			// The layout follows the pack size. One card sits in the centre slot. Two cards sit at
			// the midpoints between slots 0 and 1 and between slots 1 and 2. Three cards use the
			// anchors directly. Element 2 gets slot 0 when two cards are left, but it is hidden
			// then. An empty pack yields Vector3.zero, and more than three cards throws.
			switch(BonusData.Count)
			{
			case 0:
				break;
			case 1:
				return bonusElementPositions [1];
			case 2:
				if (elementIndex == 0)
				{
					return (bonusElementPositions [0] + bonusElementPositions [1]) / 2;
				}
				else if (elementIndex == 1)
				{
					return (bonusElementPositions [1] + bonusElementPositions [2]) / 2;
				}
				else
				{
					return bonusElementPositions [0];
				}
			case 3:
				if (elementIndex == 0)
				{
					return bonusElementPositions [0];
				}
				else if (elementIndex == 1)
				{
					return bonusElementPositions [1];
				}
				else
				{
					return bonusElementPositions [2];
				}
			default:
				throw new ArgumentException ("Too many bonuses stored");
			}

			return Vector3.zero;
		}

		private void UpdateCommandButtons()
		{
			backButton.gameObject.SetActive (BonusData.Count < 3);
			UpdateTakeBonusButton ();
		}

		private void UpdateTakeBonusButton()
		{
			takeBonusButton.interactable = selected != null && selected.Profile != null;

			// Price panel i shows only when i + 1 cards remain, so panel 0 goes with the 4000 pick
			// and panel 1 with the 2000 pick. With three cards left, no panel shows.
			for(int i = 0; i < bonusGoldPanels.Length; i++)
			{
				bonusGoldPanels [i].gameObject.SetActive (BonusData.Count == i + 1);
			}
		}
	}
}
