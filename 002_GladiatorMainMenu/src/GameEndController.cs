/*
 * Handles the end of a battle and the pause panel. When StaticBattleGenerator reports the finish,
 * it marks the game as ended, adds a 0.3 time-scale limit and, one second later, shows the battle
 * royal, victory or defeat panel and hides the listed objects. After the panel appears it may
 * offer to lower graphics quality, and after a win it may show a rate-app dialog. It listens only
 * for the first finish: it unsubscribes in OnFinish and again in OnDestroy.
 */
using System.Collections.Generic;
using BattleGenerator;
using DZ_RPG_Engine;
using Game.Framework;
using UnityEngine;
using UnityEngine.UI;
using TPC_Controller.DZInteractiveObject;
using DZTimeScale;
using UnityEngine.Events;
using GladiatorMainMenu;
using System;
using UnityEngine.Advertisements;

public class GameEndController : MonoBehaviour
{
    [SerializeField] private GameObject[] _hideOnEnd = new GameObject[0];
    [SerializeField] private Transform _vctrPanelPrefub;
    [SerializeField] private Transform _deadPanelPrefub;
    [SerializeField] private Transform _pausePanelPrefub;
    [SerializeField] private Transform endBattleRoyalPanel;
    [SerializeField] private Transform pauseBattleRoyal;


    private Transform _pausePanel;
    public GameObject RateAppDialogPrefab;
    private HumanCharacter _userChar;
    private bool _isGameEnded;
    private TimeScaleLimit _scaleLimit;

    private static bool _fpsChecked;

    private void Start()
    {
        StaticBattleGenerator.OnFinish += OnFinish;
    }

    /// <summary>
    /// Creates a pause panel when none exists and destroys it otherwise; once the battle has ended
    /// pausing is ignored.
    /// </summary>
    public void TogglePause()
    {
        if (_isGameEnded)
            return;
        
        if (_pausePanel == null)
        {
            if (StaticBattleGenerator.CurrentBattleParams.Type == BattleStartParamsType.BattleRoyal)
            {
                _pausePanel = Instantiate(pauseBattleRoyal, transform, false);
            }
            else
            {
                _pausePanel = Instantiate(_pausePanelPrefub, transform, false);
            }
        }
        else
        {
            Destroy(_pausePanel.gameObject);
        }
    }

    void OnFinish(BattleResult result)
    {
        
        _isGameEnded = true;
        // Kept in a field so that OnDestroy can remove the same limit.
        _scaleLimit = new TimeScaleLimit(0.3f);
        TimeScaleManager.Add(_scaleLimit);

        // Battle royal is checked first, so its panel appears whether or not the player survived.
        if (result.StartParams is BattleRoyalStartParams)
        {
            // Invoke finds the method by its name string, so renaming Win, Dead or EndBattleRoyal
            // breaks these calls without a compile error.
            Invoke("EndBattleRoyal", 1);
        }
        else if (result.IsPlayerAlive)
        {
            Invoke("Win", 1);          
        }
        else
        {
            Invoke("Dead", 1);          
        }

        StaticBattleGenerator.OnFinish -= OnFinish;
    }

    void OnDestroy()
    {
        TimeScaleManager.Remove(_scaleLimit);
        StaticBattleGenerator.OnFinish -= OnFinish;
    }

    void Win()
    {        
        Instantiate(_vctrPanelPrefub, transform, false);
        foreach (var go in _hideOnEnd)
            go.SetActive(false);
        CheckTooHighQuality();
        ShowRateAppIfNeeded();
    }

    void Dead()
    {
        Instantiate(_deadPanelPrefub, transform, false);
        foreach (var go in _hideOnEnd)
            go.SetActive(false);
        CheckTooHighQuality();
    }

    void EndBattleRoyal()
    {
        Instantiate(endBattleRoyalPanel, transform, false);
        foreach (var go in _hideOnEnd)
            go.SetActive(false);
        CheckTooHighQuality();
    }

    /// <summary>
    /// Runs only for command match and deathmatch battles, and is skipped at quality level 0, when
    /// FpsWatcher has no data, or once the static flag is set. Both limits must be missed: minimum
    /// 15 with average 20 triggers the offer, minimum 15 with average 25 does not. The flag is set
    /// before the dialog, so the offer is made at most once per run even if declined.
    /// </summary>
    static void CheckTooHighQuality()
    {
        if (!(StaticBattleGenerator.LastResult.StartParams is BattleSPCommandMatchParams) && !(StaticBattleGenerator.LastResult.StartParams is BattleSPDeathMatch))
            return;

        if (QualitySettings.GetQualityLevel() == 0 || !FpsWatcher.Availible || _fpsChecked)
            return;

        if (FpsWatcher.SecondMinFps < 18 && FpsWatcher.AverageFps < 22)
        {
            _fpsChecked = true;
            MessagesManager.ShowDialog(XLocalization.Get("qualityLowerTitle"), XLocalization.Get("qualityLowerText"), XLocalization.Get("confirm"), XLocalization.Get("cancel"),
                agreed =>
                {
                    if (agreed)
                    {
                        // Lowers the saved level by one and applies it right away.
                        QualitySettingsParam.SavedQualitySetting--;
                        QualitySettings.SetQualityLevel(QualitySettingsParam.SavedQualitySetting);
                    }
                });
        }
    }

    /// <summary>
    /// Skipped once AppRated is 1; otherwise shown only when story progress exactly equals one of
    /// two remote values, 14 or 20 by default.
    /// </summary>
    private void ShowRateAppIfNeeded()
    {
        if (PlayerPrefs.GetInt("AppRated", 0) == 1)
            return;

        var showThisRateDialog =
            GameData.GetGameData().CurrentProgress == RemoteSettings.GetInt("RateAppBattle1", 14) ||
            GameData.GetGameData().CurrentProgress == RemoteSettings.GetInt("RateAppBattle2", 20);

        if (showThisRateDialog)
        {
            Instantiate(RateAppDialogPrefab);
        }
    }
}
