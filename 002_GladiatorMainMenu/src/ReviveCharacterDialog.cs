/*
 * A death dialog that revives the player character through a rewarded ad or gold, or ends the
 * battle as lost. Either revive path restores full health and endurance and sets a flag. Update
 * then waits for the ragdoll-to-stand action, starts it, raises the revive callbacks and destroys
 * the dialog's parent. Static fields carry the gold price, the number of openings and the ad
 * availability between dialogs. While the dialog exists, any tutorial initializer is disabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AdapterRPGtoTPC;
using BattleGenerator;
using DZ_RPG_Engine;
using PrilaVo.AdvertisingManager;

public class ReviveCharacterDialog : MonoBehaviour
{
	public System.Action OnRevived;
	public static System.Action OnRevivedStatic;

    public GameObject InAppManagerPrefab;
    public Button ForAdsButton;
    public Text GoldCostText;

    /// <summary>
    /// Static, so the price persists across dialogs. Each gold revive doubles it, for example 100
    /// then 200 then 400.
    /// </summary>
    public static int GoldCost;
    public static int ShowedCount;
    /// <summary>
    /// Cleared when an ad is requested, so later dialogs hide the ad button unless something sets
    /// this back to true.
    /// </summary>
    public static bool AdAvailible;

    private int _secondsLeft = 6;
    private TutorialInitializer _tutInit;

    private bool _tryStanding;


    private void Start()
    {
        // Removed again in OnDestroy so the static event does not keep calling a destroyed dialog.
        InAppsManager.OnEndManager += UpdateEnoughGold;

        // Counts every opening; ForAd includes it in its analytics event name.
        ShowedCount++;

        string analyticIndex = "Death_Window_Open_" + (GameData.GetGameData().CurrentProgress + 1);
        MediatorUnityAnalytics.SendEvent(analyticIndex, AnalyticEventOnBtnUp.dictionryForAnalityc);

        UpdateEnoughGold();

        // The ad button appears only if ads are still allowed, a connection exists and a rewarded
        // video is ready.
        bool isForAdsAvalailble = AdAvailible && AdsManager.IsInternetConection() && AdsManager.Instance.IsReadyRewardedVideo(UnityPlacementIDs.rewardedVideo);
        ForAdsButton.gameObject.SetActive(isForAdsAvalailble);
		
        _tutInit = FindObjectOfType<TutorialInitializer>();
        if (_tutInit != null)
            _tutInit.gameObject.SetActive(false);
    }

    private void UpdateEnoughGold()
    {
        GoldCostText.text = ReviveCharacterDialog.GoldCost.ToString();
        bool isEnoughGold = GameData.GetGameData().CurrentGold >= GoldCost;
    }

    private void Update()
    {
        // After a revive this is checked every frame until the stand-up action exists. Destroying
        // the parent then ends the checking.
        if (_tryStanding && TPC_Controller.TPCStaticActionListner.TPCHuman.Actions.Moving.RagdollToStand != null)
        {
            TPC_Controller.TPCStaticActionListner.TPCHuman.Actions.Moving.RagdollToStand.StartAction(null);
			if (OnRevived != null)
				OnRevived ();
			
			if (OnRevivedStatic != null) {
				OnRevivedStatic ();
				Debug.Log ("revived");
			}

			
            Destroy(transform.parent.gameObject);
        }
    }

    public void ForAd()
    {
        string analyticIndex = "Death_Window_Ads_" + (GameData.GetGameData().CurrentProgress + 1) + "_" + ShowedCount;
        MediatorUnityAnalytics.SendEvent(analyticIndex, AnalyticEventOnBtnUp.dictionryForAnalityc);

        // DoRevive is passed as the reward callback, so the revive happens only through the ad
        // system. Availability is cleared at request time.
        AdsEventAdapter.ShowRewardedVideo(DoRevive, UnityPlacementIDs.recoveryAfterDeath);
        AdAvailible = false;

        this.StopAllCoroutines();
    }

    public void ForGold()
    {
        bool isEnoughGold = GameData.GetGameData().CurrentGold >= GoldCost;

        // When gold is short, the deficit is recorded and the in-app store opens instead: a cost
        // of 300 with 120 gold gives 180.
        if (!isEnoughGold)
        {
            InAppsManager.difficitGold = GoldCost - GameData.GetGameData().CurrentGold;
            InAppsManager.showDificitGoldMessage = true;
            Instantiate(InAppManagerPrefab);
            return;
        }


        // The price as an integer percentage of the win reward: a cost of 150 against 600 gives
        // 25. A GoldForWin of 0 would throw DivideByZeroException.
        int difGold = 100 * GoldCost / StaticBattleGenerator.CurrentBattleParams.ResultHandler.GoldForWin;
        string analyticIndex = "Death_Window_" + (GameData.GetGameData().CurrentProgress + 1) + "_Gold_" + difGold;
        MediatorUnityAnalytics.SendEvent(analyticIndex, AnalyticEventOnBtnUp.dictionryForAnalityc);


        // Gold is deducted and saved before the revive. The doubled price applies to the next gold
        // revive.
        GameData.GetGameData().CurrentGold -= GoldCost;
        GameData.GetGameData().Save();
        GoldCost *= 2;

        DoRevive();
        this.StopAllCoroutines();
    }

    public void OnRejected()
    {
        string analyticIndex = "Death_Window_Close_" + (GameData.GetGameData().CurrentProgress + 1);
        MediatorUnityAnalytics.SendEvent(analyticIndex, AnalyticEventOnBtnUp.dictionryForAnalityc);

        Close();
    }

    private void Close()
    {
        // Reports the battle as lost with the current frag count before removing the dialog.
        StaticBattleGenerator.Finish(new BattleGenerator.BattleResult(StaticBattleGenerator.CurrentBattleParams,
                    false, StaticBattleGenerator.CurrentFragsCount));
        Destroy(transform.parent.gameObject);
    }

    private void DoRevive()
    {
		// Resolves the player's transform to its character data and refills health and endurance
		// to their maximums.
		HumanCharacter mainHuman = RPGGOTransformsManager.GetRPGGO
			(TPC_Controller.TPCStaticActionListner.TPCHuman.ObjTransform) as HumanCharacter;
		
		mainHuman.CurrentHealth = (mainHuman.MaxHealth);
		mainHuman.CurrentEndurence = (mainHuman.MaxEndurence);

		_tryStanding = true;
        TPC_Controller.TPCStaticActionListner.TPCHuman.ObjTransform.GetComponent<HumanAdapter>().UndeadDelay = 5;
    }

    private void OnDestroy()
    {
        // Re-enables the tutorial hidden in Start, detaches from the in-app event and clears the
        // ad callbacks.
        if (_tutInit != null)
            _tutInit.gameObject.SetActive(true);

        InAppsManager.OnEndManager -= UpdateEnoughGold;

        AdsEventAdapter.ClearEvent();
    }
}
