/*
 * Grants both boosters in exchange for a rewarded video ad. A click first requires an internet
 * connection and a ready ad for the getBooster placement; if either is missing, it shows a
 * localized dialog and stops. Otherwise the ad is shown with OnAdsCompleted as the callback. The
 * button hides itself once either booster is bought, checked on Start and on every BuyedBoosters
 * change.
 */
using System.Collections.Generic;
using PrilaVo.AdvertisingManager;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GGBoosters
{
    public class BoosterForAdsBtn : MonoBehaviour, IPointerClickHandler
    {
        private BoosterButtonType _boosterButtonType;
        public BoosterForAdsBtn()
        {
        
        }

        public BoosterButtonType BoosterButtonType
        {
            get { return _boosterButtonType; }
            set { _boosterButtonType = value; }
        }

        void Start ()
	    {
	        Init();
	        // Subscribed after the first Init and removed in OnDestroy.
	        BuyedBoosters.OnSomeChanges += Init;
        }

	    private void OnDestroy ()
	    {
		    BuyedBoosters.OnSomeChanges -= Init;
            AdsEventAdapter.ClearEvent();
	    }

	    // Update is called once per frame
	    void Update () {

	    }

        public void OnPointerClick(PointerEventData eventData)
        {         
	        if (!AdsManager.IsInternetConection())
	        { 
	            MessagesManager.ShowDialog(XLocalization.Get("internetErrorTitle"), XLocalization.Get("in-apps-internet-description"));
                return;
            }

		    if (!AdsManager.IsReadyRewardedVideoStatic (UnityPlacementIDs.getBooster))
		    {
                MessagesManager.ShowDialog(XLocalization.Get("in-apps-ad-not-found"), XLocalization.Get("in-apps-ad-not-found-description"));
                return;
			}

		    AdsEventAdapter.ShowRewardedVideo((OnAdsCompleted), UnityPlacementIDs.getBooster);

        }

        /// <summary>
        /// Marks both boosters bought and sends an arena or story analytics event. It then re-inits
        /// every BoosterBtn under the same root so they switch to completed; each SetBuyed has
        /// already triggered Init on this button through OnSomeChanges.
        /// </summary>
        void OnAdsCompleted()
        {
			BuyedBoosters.SetBuyed (BoostersTypes.attack, true);
			BuyedBoosters.SetBuyed (BoostersTypes.block, true);

		    #region Analytics

            if (_boosterButtonType == BoosterButtonType.Arena)
                MediatorUnityAnalytics.SendEvent("Boost_Arena_Ads_" + DMSettings.SelectedArenaIndex,
                    new Dictionary<string, object>());
            else
                MediatorUnityAnalytics.SendEvent("Boost_Story_Ads_" + BattleGenerator.TournamentAdapterStatic.GetCurrentBattleIndex(), new Dictionary<string, object>());

		    #endregion

			foreach (BoosterBtn btn in transform.root.GetComponentsInChildren<BoosterBtn> ())
				btn.Init ();

			Init ();
		}

        public void Init ()
	    {
            if (BuyedBoosters.IsBuyed(BoostersTypes.attack) || BuyedBoosters.IsBuyed(BoostersTypes.block))
                this.gameObject.SetActive(false);
        }
    }
}
