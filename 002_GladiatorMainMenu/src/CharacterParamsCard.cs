/*
 * Tracks stat upgrades the player has picked but not yet paid for, then charges or discards them
 * as one purchase. CharacterParamsSetting rows call the Update*Counter methods. Each call raises a
 * per-stat counter, adds the price to a running total and lowers Residue, the gold still
 * spendable, which the rows read to decide whether the next upgrade is affordable.
 * ConfirmPurchaseStat takes the total out of GameData's gold, saves and raises
 * OnParameterUpgraded. CancelPurchaseStat zeroes the pending state and raises OnCancelEvent so the
 * rows redraw. The rows read the static Instance in their Start, so the card has to be enabled
 * first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharacterParamsCard : MonoBehaviour
{
    public delegate void OnCancelDelegate();

    /// <summary>
    /// Raised from CancelPurchaseStat once the pending counters are cleared; CharacterParamsSetting
    /// subscribes to redraw its value and price.
    /// </summary>
    public event OnCancelDelegate OnCancelEvent;
    public static Action OnParameterUpgraded;

    [SerializeField]
    private GameObject _totalCard;

    [SerializeField]
    private Text _healthCounterText;

    [SerializeField]
    private Text _strengthCounterText;

    [SerializeField]
    private Text _enduranceCounterText;

    [SerializeField]
    private Text _totalText;

    private int _healthCounter;
    private int _strengthCounter;
    private int _enduranceCounter;
    private int _totalGold;
    /// <summary>
    /// Gold left after pending picks, CurrentGold minus _totalGold; e.g. 1000 gold with one
    /// 200-gold pick gives 800.
    /// </summary>
    private int _residue;
    public int Residue
    {
        get { return _residue; }
    }

    public static CharacterParamsCard Instance;

    private void OnEnable()
    {
        Instance = this;
        _totalText.text = string.Empty + _totalGold;
        _residue = GameData.GetGameData().CurrentGold;
        _healthCounterText.gameObject.SetActive(false);
        _strengthCounterText.gameObject.SetActive(false);
        _enduranceCounterText.gameObject.SetActive(false);
        _totalCard.SetActive(false);

        // Called by name through Unity's Invoke a tenth of a second later, so renaming SetCamera
        // breaks the call without a compile error.
        Invoke("SetCamera", .1f);

        InAppsManager.OnStartManager += OnInappWindowOpened;
        InAppsManager.OnEndManager += OnInappWindowClosed;
    }

    private void SetCamera()
    {
        ArmoryMenuCameraController.Instance.OnCharStatMenu();
    }

    private void OnDisable()
    {
        InAppsManager.OnStartManager -= OnInappWindowOpened;
        InAppsManager.OnEndManager -= OnInappWindowClosed;
    }

    private void OnInappWindowOpened()
    {
        GameData.Unload();
    }

    private void OnInappWindowClosed()
    {
        // After the purchase window closes, the pending counters are added onto whatever
        // MainCharacter GetGameData now returns, and Residue is recomputed against the fresh gold
        // total.
        _residue = GameData.GetGameData().CurrentGold - _totalGold;
        GameData.GetGameData().MainCharacter.MaxHealth += _healthCounter;
        GameData.GetGameData().MainCharacter.MaxSterngth += _strengthCounter;
        GameData.GetGameData().MainCharacter.MaxEndurence += _enduranceCounter;
    }

    /// <summary>
    /// Each call adds one point; addedGold is the price the row computed before raising its stat,
    /// so successive, rising prices accumulate in _totalGold.
    /// </summary>
    public void UpdateHealthCounter(int addedGold)
    {
        _totalCard.SetActive(true);
        ++_healthCounter;
        _totalGold += addedGold;
        _residue -= addedGold;
        _totalText.text = string.Empty + _totalGold;
        _healthCounterText.gameObject.SetActive(true);
        _healthCounterText.text = string.Empty + _healthCounter;
    }

    public void UpdateStrengthCounter(int addedGold)
    {
        _totalCard.SetActive(true);
        ++_strengthCounter;
        _totalGold += addedGold;
        _residue -= addedGold;
        _totalText.text = string.Empty + _totalGold;
        _strengthCounterText.gameObject.SetActive(true);
        _strengthCounterText.text = string.Empty + _strengthCounter;
    }

    public void UpdateEnduranceCounter(int addedGold)
    {
        _totalCard.SetActive(true);
        ++_enduranceCounter;
        _totalGold += addedGold;
        _residue -= addedGold;
        _totalText.text = string.Empty + _totalGold;
        _enduranceCounterText.gameObject.SetActive(true);
        _enduranceCounterText.text = string.Empty + _enduranceCounter;
    }

    public void ConfirmPurchaseStat()
    {
        // MainCharacter values already include the pending points, so each loop counts back from
        // them: MaxHealth 13 with three pending points sends events for 11, 12 and 13. These loops
        // must run before the counters are zeroed below.
        for (int i = _healthCounter; i > 0; i--)
        {
            MediatorUnityAnalytics.SendEvent("Upgrade_HP_" + (GameData.GetGameData().MainCharacter.MaxHealth - i + 1),
                AnalyticEventOnBtnUp.dictionryForAnalityc);
        }
        for (int i = _strengthCounter; i > 0; i--)
        {
            MediatorUnityAnalytics.SendEvent("Upgrade_ST_" + (GameData.GetGameData().MainCharacter.MaxSterngth - i + 1),
                AnalyticEventOnBtnUp.dictionryForAnalityc);
        }
        for (int i = _enduranceCounter; i > 0; i--)
        {
            MediatorUnityAnalytics.SendEvent("Upgrade_EN_" + (GameData.GetGameData().MainCharacter.MaxEndurence - i + 1),
                AnalyticEventOnBtnUp.dictionryForAnalityc);
        }

        _healthCounter = 0;
        _strengthCounter = 0;
        _enduranceCounter = 0;
        // Gold is taken while _totalGold still holds the sum, and Residue is then re-read from the
        // reduced total.
        GameData.GetGameData().CurrentGold -= _totalGold;
        GameData.GetGameData().Save();
        _totalGold = 0;
        _residue = GameData.GetGameData().CurrentGold;
        _totalText.text = string.Empty + _totalGold;
        _healthCounterText.gameObject.SetActive(false);
        _strengthCounterText.gameObject.SetActive(false);
        _enduranceCounterText.gameObject.SetActive(false);
        _totalCard.SetActive(false);

        if (OnParameterUpgraded != null)
            OnParameterUpgraded();
    }

    public void CancelPurchaseStat()
    {
        _healthCounter = 0;
        _strengthCounter = 0;
        _enduranceCounter = 0;
        _totalGold = 0;
        _residue = GameData.GetGameData().CurrentGold;
        _totalText.text = string.Empty + _totalGold;
        _healthCounterText.gameObject.SetActive(false);
        _strengthCounterText.gameObject.SetActive(false);
        _enduranceCounterText.gameObject.SetActive(false);
        StaticCharacterCustomizator.Unload();
        if (OnCancelEvent != null)
        {
            OnCancelEvent();
        }

        _totalCard.SetActive(false);
    }

    /// <summary>
    /// Destroying the card discards any picks that were never confirmed.
    /// </summary>
    private void OnDestroy()
    {
        CancelPurchaseStat();
    }
}
