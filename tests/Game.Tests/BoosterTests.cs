/*
 * The boosters window is reached the way a player reaches it: ShowArenaWindow loads the main menu,
 * opens the arena lobby, sets an arena and a bet, shows the window through
 * BoostersWindow.ShowArenaWindow and keeps it in _window. Click, Press and Shown all look up
 * children of _window, so ShowArenaWindow must run first in each test. Purchases are checked
 * through gold, PlayerPrefs keys named BoostersType plus the booster name, the static multipliers
 * and the Done and NeedGold markers.
 */
using GGBoosters;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 33: boosters bought for gold or for an ad in the boosters window.
    public class BoosterTests : MenuTest
    {
        /// <summary>
        /// The window ShowArenaWindow last opened; null until then.
        /// </summary>
        Transform _window;

        public BoosterTests() : base(typeof(DMSettings))
        {
            // The multipliers are static, so each test starts at 1 and sees only the booster it
            // buys.
            BoostersControllerOnSingleBtl.AttackMultiplier = BoostersControllerOnSingleBtl.BlockMultiplier = 1f;
        }

        public override void Dispose()
        {
            // One test sets VideoReady false; it is put back to true so the static value does not
            // carry into the next test.
            AdsManager.VideoReady = true;
            base.Dispose();
        }

        /// <summary>
        /// Boosters are clicked through IPointerClickHandler on the child's first MonoBehaviour;
        /// the cast throws if that component does not implement it.
        /// </summary>
        void Click(string booster) { ((IPointerClickHandler)_window.Find(booster).GetComponent<MonoBehaviour>()).OnPointerClick(new PointerEventData(null)); }
        void Press(string button) { _window.Find(button).GetComponent<Button>().onClick.Invoke(); }
        bool Shown(string path) { return _window.Find(path).gameObject.activeSelf; }

        [Fact]
        public void Booster_BoughtForGoldOnce_AndHandedOnToTheFight()
        {
            bool fought = false;
            ShowArenaWindow(15, () => fought = true);
            // 15 gold covers one attack booster priced 10.
            Assert.Equal("10", _window.Find("attack/Price").GetComponent<Text>().text);

            Click("attack");
            // The second click must not charge again: gold ends at 15 − 10 = 5, too little for the
            // block booster, which shows NeedGold.
            Click("attack");

            Assert.Equal(5, GameData.GetGameData().CurrentGold);
            Assert.True(Shown("attack/Done"));
            Assert.Equal(1, PlayerPrefs.GetInt("BoostersTypeattack"));
            Assert.True(Shown("block/NeedGold"));

            // Fight calls the callback, turns the bought attack booster into a 1.2 multiplier,
            // leaves block at 1 and clears the saved purchase so it is used once.
            Press("Fight");
            Assert.True(fought);
            Assert.Equal(1.2f, BoostersControllerOnSingleBtl.AttackMultiplier);
            Assert.Equal(1f, BoostersControllerOnSingleBtl.BlockMultiplier);
            Assert.Equal(0, PlayerPrefs.GetInt("BoostersTypeattack"));
        }

        [Fact]
        public void Booster_WithTooLittleGoldOpensTheStoreForTheDeficit()
        {
            ShowArenaWindow(4, null);
            Click("block");

            Assert.NotNull(GameObject.Find("CanvasInApps(Clone)"));
            // The deficit of 6 is the block price of 10 minus the 4 gold held; nothing is charged
            // or saved.
            Assert.Equal(6, InAppsManager.difficitGold);
            Assert.True(InAppsManager.showDificitGoldMessage);
            Assert.Equal(4, GameData.GetGameData().CurrentGold);
            Assert.Equal(0, PlayerPrefs.GetInt("BoostersTypeblock"));
        }

        [Fact]
        public void Boosters_BothBoughtForAnAdThroughTheAdsService()
        {
            ShowArenaWindow(0, null);
            Click("ForAds");
            // Three frames let the ad result arrive; one ad gives both boosters and hides ForAds.
            Engine.Frames(3);

            Assert.True(Shown("attack/Done"));
            Assert.True(Shown("block/Done"));
            Assert.False(Shown("ForAds"));
        }

        [Fact]
        public void Boosters_NotGivenWhenNoAdIsReady()
        {
            ShowArenaWindow(0, null);
            AdsManager.VideoReady = false;
            Click("ForAds");
            Engine.Frames(3);

            // Without a ready video the dialog reports no ad found, and nothing is bought, so
            // ForAds stays.
            Assert.Equal(XLocalization.Get("in-apps-ad-not-found"), Dialog("_dialogTitle").text);
            Assert.True(Shown("ForAds"));
            Assert.True(Shown("attack/NeedGold"));

            // Back with nothing bought goes one step: to the arena lobby the window was opened from.
            Press("Back");
            Assert.Equal(PeldaTia.UiManageablePanelType.Arena, ActiveWindow());
        }
        Transform ShowArenaWindow(int gold, System.Action onFight)
        {
            GameData.GetGameData().CurrentGold = gold;
            GameData.GetGameData().Save();
            Host.Scenes.Register();
            PlayerPrefs.SetInt("NewGameCheck", 1);
            UnityEngine.SceneManagement.SceneManager.LoadScene((int)Scene.MainMenu);
            Engine.Frames(2);
            // Opening the arena lobby first puts it under the boosters window, where Back returns.
            GameObject.Find("MainMenuCanvas/Windows/MainWindow(Clone)/ArenaButton").GetComponent<Button>().onClick.Invoke();
            DMSettings.SelectedArenaIndex = 1;
            DMSettings.CurrentBet = 50;
            BoostersWindow.ShowArenaWindow(onFight);
            Engine.Frames(2);
            return _window = GladiatorMainMenu.MainMenuManager.Inst.ActiveWindow;
        }

        [Fact]
        public void BoostersWindow_ClosedAsksFirstWhenBoostersAreBoughtThenGivesTheBetBack()
        {
            var window = ShowArenaWindow(100, null);
            Click("block");

            Press("Back");
            Assert.True(Shown("ClosePanel"));
            // Leave returns the bet: 100 − 10 + 50 = 140, with the bet cleared to 0 and the bought
            // booster not refunded.
            Press("ClosePanel/Leave");
            Assert.Equal(140, GameData.GetGameData().CurrentGold);
            Assert.Equal(0, DMSettings.CurrentBet);
        }
    }
}
