/*
 * Runs the deathmatch setup panel. The player picks a gold bet between 10 and min(gold, 100) and a
 * difficulty multiplier that cycles 1–3, and the panel shows the maximum win as bet × 5 ×
 * multiplier. Both values are static, so they carry over between panel openings and other code
 * reads them through CurrentBet and DifficultMultiplier. While enabled, the panel reacts to gold
 * changes by switching between the bet panel and the watch-ad panel. StartDeathMatch puts the main
 * character and five random NPCs into a BattleSPDeathMatch and passes it to StaticBattleGenerator.
 */
using Advertisements;
using PrilaVo.AdvertisingManager;
using System;
using UnityEngine;
using UnityEngine.UI;
using DZ_RPG_Engine;
using GameProgress;

namespace BattleGenerator
{
    public class DeathMatchSettings : MonoBehaviour
    {
        [SerializeField] private Text _maximumWinningCounterText;
        [SerializeField] private Text _text;
        [SerializeField] private GameObject _btnFight;
        [SerializeField] private GameObject _betPanel;
        [SerializeField] private GameObject _betForAdsPanel;
        [SerializeField] private GameObject _maxBetMessage;
        [SerializeField] private GameObject _notEnoughGoldDialog;
        [SerializeField] private GameObject _adWatchedDialog;
        [SerializeField] private GameObject _biggerRewardText;
        /// <summary>
        /// Static, so the last chosen bet is kept for the next time the panel is enabled; starts at
        /// 10.
        /// </summary>
        private static int _currentBet = 10;
        private const int _maxBet = 100;
        /// <summary>
        /// Kept in 1..3 by GrowDifficult and DownDifficult, which wrap around at either end.
        /// </summary>
        private static int _difficultMultiplier = 1;

        public static int CurrentBet
        {
            get
            {
                return _currentBet;
            }
        }


        public static int DifficultMultiplier
        {
            get
            {
                return _difficultMultiplier;
            }
        }

        private void OnEnable()
        {
            // Caps the bet at min(gold, 100), then raises it to 10, so with 7 gold the bet still
            // reads 10.
            _currentBet = Mathf.Clamp(_currentBet, 0, Mathf.Min(GameData.GetGameData().CurrentGold, _maxBet));
            if (_currentBet < 10)
            {
                _currentBet = 10;
            }

            _text.text = _currentBet.ToString();
            // Maximum win shown to the player, e.g. bet 20 at multiplier 3 gives 300.
            _maximumWinningCounterText.text = (_currentBet * 5 * _difficultMultiplier).ToString();
            CheckEnoughGold();
            // Subscribed here and removed in OnDisable, so only an enabled panel reacts to gold
            // changes.
            GameData.OnGoldChanged += OnGoldChanged;
        }

        private void OnDisable()
        {
            GameData.OnGoldChanged -= OnGoldChanged;
            // Clears the deficit this panel may have set, so nothing reads it after the panel
            // closes.
            InAppsManager.difficitGold = 0;
            AdsEventAdapter.ClearEvent();
        }

        /// <summary>
        /// The passed amount is ignored; CheckEnoughGold reads the gold again from GameData.
        /// </summary>
        private void OnGoldChanged(int gold)
        {
            CheckEnoughGold();
        }

        /// <summary>
        /// count may be negative. With 500 gold, bet 90 + 20 is capped to 100; bet 10 − 10 falls to
        /// 0 and is raised back to 10.
        /// </summary>
        public void AddBet(int count)
        {
            _currentBet += count;
            _currentBet = Mathf.Clamp(_currentBet, 0, Mathf.Min(GameData.GetGameData().CurrentGold, _maxBet));
            if (_currentBet < 10)
            {
                _currentBet = 10;
            }

            _text.text = _currentBet.ToString();
            _maximumWinningCounterText.text = (_currentBet * 5 * _difficultMultiplier).ToString();
        }

        /// <summary>
        /// Cycles 1→2→3→1. Only the maximum-win text changes; the bet stays as it is.
        /// </summary>
        public void GrowDifficult()
        {
            _difficultMultiplier++;
            if (_difficultMultiplier > 3)
            {
                _difficultMultiplier = 1;
            }
            _maximumWinningCounterText.text = (_currentBet * 5 * _difficultMultiplier).ToString();
        }

        /// <summary>
        /// Cycles 3→2→1→3, the reverse of GrowDifficult.
        /// </summary>
        public void DownDifficult()
        {
            _difficultMultiplier--;
            if (_difficultMultiplier < 1)
            {
                _difficultMultiplier = 3;
            }
            _maximumWinningCounterText.text = (_currentBet * 5 * _difficultMultiplier).ToString();
        }

        /// <summary>
        /// Runs after the rewarded video finishes. It sets gold to exactly 10 rather than adding
        /// 10, and saves. Zeroing the bet first makes AddBet(10) give 10, which the 10 gold then
        /// allows.
        /// </summary>
        private void OnAddComplited()
        {
            MediatorUnityAnalytics.SendEvent("RV_noMoneyDM", AnalyticEventOnBtnUp.dictionryForAnalityc);
            GameData.GetGameData().CurrentGold = 10;
            GameData.GetGameData().Save();
            _currentBet = 0;
            AddBet(10);
            CheckEnoughGold();
            _notEnoughGoldDialog.SetActive(false);
            _adWatchedDialog.SetActive(true);
        }

        /// <summary>
        /// Checks the internet first and then whether a rewarded video is ready for the noMoneyDM
        /// placement. It shows a localized dialog and stops at the first check that fails.
        /// </summary>
        public void ShowAd()
        {
            if (!AdsManager.IsInternetConection())
            {
                MessagesManager.ShowDialog(XLocalization.Get("internetErrorTitle"),
                XLocalization.Get("in-apps-internet-description"));
                return;
            }

            if (!AdsManager.IsReadyRewardedVideoStatic(UnityPlacementIDs.noMoneyDM))
            {
                MessagesManager.ShowDialog(XLocalization.Get("in-apps-ad-not-found"),
                     XLocalization.Get("in-apps-ad-not-found-description"));
                return;
            }
            AdsEventAdapter.ShowRewardedVideo(OnAddComplited, UnityPlacementIDs.noMoneyDM);
        }

        public void ShowMaxBet()
        {
            _maxBetMessage.SetActive(true);
            // Invoke finds the method by its name string, so renaming HideMaxBet silently stops
            // the message from hiding after 3 seconds.
            Invoke("HideMaxBet", 3f);
        }

        private void HideMaxBet()
        {
            _maxBetMessage.SetActive(false);
        }

        public void CloseDialog()
        {
            _notEnoughGoldDialog.SetActive(false);
            _adWatchedDialog.SetActive(false);
        }

        public void StartDeathMatch()
        {
            // Same 10-gold threshold that CheckEnoughGold uses and that the bet can't go below.
            if (GameData.GetGameData().CurrentGold < 10)
            {
                _notEnoughGoldDialog.SetActive(true);
                return;
            }
            // Six slots: slot 0 holds the player and slots 1–5 get NPCs.
            HumanCharacter[] humenCharacters = new HumanCharacter[6];
            humenCharacters[0] = GameData.GetGameData().MainCharacter;
            int battleIndex = TournamentAdapterStatic.GetCurrentBattleIndex();
            battleIndex = battleIndex + _difficultMultiplier * 3 - 6;
            battleIndex = Mathf.Clamp(battleIndex, 0, TournamentAsset.Instance.AllBattles.Length - 3);
            System.Collections.Generic.List<int> allCharacters = new System.Collections.Generic.List<int>();
            // Collects NPC ids from every battle whose ArenaNum equals the multiplier. Duplicates
            // are kept, so an id that appears in several battles is picked more often. If no
            // battle matches, the list stays empty and the indexing below throws.
            foreach (var v in TournamentAsset.Instance.AllBattles)
            {
                if (v.ArenaNum == _difficultMultiplier)
                {
                    allCharacters.AddRange(v.AllCharacters);
                }
            }

            for (int i = 1; i < humenCharacters.Length; i++)
            {
                // Each slot is drawn independently, so the same NPC can appear more than once.
                humenCharacters[i] = RPGObjectsAsset.Instance.Npcs[allCharacters[UnityEngine.Random.Range(0, allCharacters.Count)]].GetHuman(2);
            }
            // The first result argument is the bet clamped to 10..10000 times the multiplier, e.g.
            // bet 20 at multiplier 2 gives 40. The multiplier is also passed to the battle itself.
            BattleSPDeathMatch battle = new BattleSPDeathMatch(_difficultMultiplier, new BattleResultHandler(Mathf.Clamp(_currentBet, 10, 10000) * _difficultMultiplier, 0, _difficultMultiplier, 0, false), humenCharacters);
            StaticBattleGenerator.Start(battle);
        }

        /// <summary>
        /// Below 10 gold, the fight button and its label drop to half alpha, the watch-ad panel
        /// replaces the bet panel, and the purchase deficit is set to a flat 10.
        /// </summary>
        private void CheckEnoughGold()
        {
            bool _haveGold = GameData.GetGameData().CurrentGold >= 10;

            _btnFight.GetComponent<Image>().color = new Color(1, 1, 1, _haveGold ? 1 : 0.5f);
            Color _textColor = _btnFight.GetComponentInChildren<Text>().color;
            _textColor.a = _haveGold ? 1 : 0.5f;
            _btnFight.GetComponentInChildren<Text>().color = _textColor;
            _betPanel.SetActive(_haveGold);
            _betForAdsPanel.SetActive(!_haveGold);
            _biggerRewardText.SetActive(_haveGold);
            if (_haveGold)
            {
                InAppsManager.difficitGold = 0;
            }
            else
            {
                InAppsManager.difficitGold = 10;
            }
        }
    }
}
