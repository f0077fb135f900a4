/*
 * A shop button for one booster type, bought with gold. Its price is a quarter of the current
 * battle's gold reward. Init shows one of three child groups: completed if the booster is already
 * bought, need-buy if the player can afford it, need-gold otherwise, and it reruns whenever
 * GameData reports a gold change. A click either opens the in-app store with the gold shortfall
 * recorded in InAppsManager, or deducts the price, saves, marks the booster bought through
 * BuyedBoosters and sends an analytics event. BoosterButtonType only chooses the analytics event
 * name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GGBoosters
{
    public class BoosterBtn : MonoBehaviour, IPointerClickHandler
    {

        [SerializeField] private GameObject _needBuyGroup;
	    [SerializeField] private GameObject _needGoldGroup;
		[SerializeField] private GameObject _completedGroup;
		[SerializeField] private BoostersTypes _bType;
        [SerializeField] private BoosterButtonType _boosterButtonType;
        [SerializeField] private GameObject _inapsStore;

        /// <summary>
        /// Set by Init or SetPrice, and read by the click handler and by BoosterPriceText on its
        /// Start.
        /// </summary>
        private int _price;

        public BoosterBtn()
        {

        }

        public BoosterButtonType BoosterButtonType
        {
            get { return _boosterButtonType; }
            set { _boosterButtonType = value; }
        }

        public int Price
        {
            get { return _price; }
        }

        void Awake ()
	    {
		    // Subscribed in Awake and removed in OnDestroy, so the displayed state follows gold
		    // changes while the button exists.
		    GameData.OnGoldChanged += OnGoldChanged;
		    Init ();
	    }

	    void OnDestroy ()
	    {
		    GameData.OnGoldChanged -= OnGoldChanged;
	    }

        private void OnGoldChanged (int gold)
        {
            Init();
	    }

        public void OnPointerClick(PointerEventData eventData)
        {
            
            // An already bought booster ignores clicks; its completed group is the one showing.
            if (BuyedBoosters.IsBuyed(_bType))
                return;
            
			// For example, a price of 50 with 30 gold records a shortfall of 20 and opens the
			// store prefab instead of buying.
			if (this._price > GameData.GetGameData().CurrentGold)
			{
			    InAppsManager.difficitGold = _price - GameData.GetGameData().CurrentGold;
                InAppsManager.showDificitGoldMessage = true;
				Instantiate(_inapsStore);
                return;
			}

            GameData.Unload ();
		    GameData.GetGameData().CurrentGold -= this._price;
			GameData.GetGameData().Save();

            // SetBuyed raises BuyedBoosters.OnSomeChanges, and BoosterForAdsBtn hides itself once
            // any booster is bought.
            BuyedBoosters.SetBuyed(_bType, true);

            #region Analytics

            // Arena purchases are tagged with the selected arena index and others with the current
            // tournament battle index. An attack booster is reported as Strength and any other
            // type as Armor.
            if (_boosterButtonType == BoosterButtonType.Arena)
            {
                if (_bType == BoostersTypes.attack)
                    MediatorUnityAnalytics.SendEvent("Boost_Strength_Arena_Gold_" + DMSettings.SelectedArenaIndex,
                        new Dictionary<string, object>());
                else
                    MediatorUnityAnalytics.SendEvent("Boost_Armor_Arena_Gold_" + DMSettings.SelectedArenaIndex,
                        new Dictionary<string, object>());
            }
            else
            {
                if (_bType == BoostersTypes.attack)
                    MediatorUnityAnalytics.SendEvent("Boost_Strength_Story_Gold_" + BattleGenerator.TournamentAdapterStatic.GetCurrentBattleIndex(), new Dictionary<string, object>());
                else
                    MediatorUnityAnalytics.SendEvent("Boost_Armor_Story_Gold_" + BattleGenerator.TournamentAdapterStatic.GetCurrentBattleIndex(), new Dictionary<string, object>());
            }

        #endregion

			// Refreshes the groups so the button now shows as completed.
			Init ();
		}

        /// <summary>
        /// Applies a given price with the same group selection as Init. A later Init, such as on
        /// the next gold change, replaces this price with the computed one.
        /// </summary>
        public void SetPrice(int price)
        {
            this._price = price;

		if (BuyedBoosters.IsBuyed(_bType))
		{
			_needBuyGroup.SetActive (false);
			_completedGroup.SetActive (true);
		    _needGoldGroup.SetActive(false);
        }
		else
        {
			_needBuyGroup.SetActive (true);
			_completedGroup.SetActive(false);
		    _needGoldGroup.SetActive(false);

            if (_price > GameData.GetGameData().CurrentGold)
		    {
                _needBuyGroup.SetActive(false);
                _completedGroup.SetActive(false);
                _needGoldGroup.SetActive(true);
            }
        }
	}

	public void Init ()
	{
        // Integer division: a gold reward of 201 gives a price of 50.
        this._price = BattleGenerator.TournamentAdapterStatic.GetCurrentBattle(0).GoldReward / 4;

		if (BuyedBoosters.IsBuyed(_bType))
		{
			_needBuyGroup.SetActive (false);
			_completedGroup.SetActive (true);
		    _needGoldGroup.SetActive(false);
        }
		else
        { 
			_needBuyGroup.SetActive (true);
		   _completedGroup.SetActive(false);
		    _needGoldGroup.SetActive(false);

            if (_price > GameData.GetGameData().CurrentGold)
		    {
		        _needBuyGroup.SetActive(false);
		        _completedGroup.SetActive(false);
		        _needGoldGroup.SetActive(true);
            }
        }
	}

    }
}
