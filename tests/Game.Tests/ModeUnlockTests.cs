/*
 * Tests the checks that open the arena at story progress 5 and the tournament at arena glory 40.
 * Locker builds a ManagerModeLocker with arena and tournament window templates and runs one frame.
 * When a threshold has been reached, that run shows the "open" dialog, and OK switches to the
 * mode's window. LockButton builds a lock button with two window templates. Its image shows the
 * locked or the unlocked sprite, and a click either explains why the mode is closed or opens its
 * primary window. Each test raises its value across the threshold: progress from 4 to 5, glory
 * from 39 to 40.
 */
using GladiatorMainMenu;
using PeldaTia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 34: the arena opens at story progress 5, the tournament at arena glory 40; the lock buttons.
    public class ModeUnlockTests : MenuTest
    {
        /// <summary>
        /// Two distinct sprites, compared by reference with Assert.Same.
        /// </summary>
        readonly Sprite locked = Sprite.Create(new Texture2D(1, 1), new Rect(), Vector2.zero);
        readonly Sprite unlocked = Sprite.Create(new Texture2D(1, 1), new Rect(), Vector2.zero);

        ManagerModeLocker Locker(Transform prefabs)
        {
            var locker = Make<ManagerModeLocker>();
            Set(locker, "arenaPanel", Window(prefabs, "ArenaPanel", UiManageablePanelType.Arena));
            Set(locker, "tournamentPanel", Window(prefabs, "TournamentPanel", UiManageablePanelType.BattlePanel));
            Engine.Step();
            return locker;
        }

        /// <summary>
        /// The windows argument holds field names. The first field gets the "Primary" Arena
        /// template, the second the "Alter" StoryPanel template.
        /// </summary>
        T LockButton<T>(params string[] windows) where T : Component
        {
            var prefabs = Prefabs();
            var button = Engine.Build(() =>
            {
                var b = Wired<T>();
                b.gameObject.AddComponent<Button>();
                Set(b, "lockSprite", locked);
                Set(b, "unlockSprite", unlocked);
                Set(b, windows[0], Window(prefabs, "Primary", UiManageablePanelType.Arena));
                Set(b, windows[1], Window(prefabs, "Alter", UiManageablePanelType.StoryPanel));
                return b;
            });
            Engine.Step();
            return button;
        }

        static Sprite LockImage(Component button)
        {
            // Wired creates "imageToLock" from a serialized field of that name.
            return button.transform.Find("imageToLock").GetComponent<Image>().sprite;
        }

        [Fact]
        public void Arena_LockedBeforeStoryProgressFiveThenOpensWithDialog()
        {
            BuildMainMenu();
            // Progress 4 is one short of the arena's 5.
            GameData.GetGameData().CurrentProgress = 4;
            Locker(Prefabs());
            var arena = LockButton<LockModeButtonToArena>("primaryWindowPrefab", "alterWindowPrefab");
            Assert.False(DialogShown());
            Assert.Same(locked, LockImage(arena));

            arena.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(XLocalization.Get("arena@closed"), Dialog("_dialogContent").text);
            PressOk();
            // After the "closed" message and OK, the story panel (the alter window) is shown.
            Assert.Equal(UiManageablePanelType.StoryPanel, ActiveWindow());

            GameData.GetGameData().CurrentProgress = 5;
            // A new locker run at progress 5 announces that the arena has opened.
            Locker(Prefabs());
            Assert.Equal(XLocalization.Get("arena@open"), Dialog("_dialogTitle").text);
            PressOk();
            Assert.Equal(UiManageablePanelType.Arena, ActiveWindow());
            Assert.True(ManagerModeLocker.IsAvailableArenaMode());

            // The menu steps back, and a button built now shows the unlocked sprite and opens its
            // primary template.
            MainMenuManager.Inst.ShowPrevWindow();
            arena = LockButton<LockModeButtonToArena>("primaryWindowPrefab", "alterWindowPrefab");
            Assert.Same(unlocked, LockImage(arena));
            arena.GetComponent<Button>().onClick.Invoke();
            Assert.Equal("Primary(Clone)", MainMenuManager.Inst.ActiveWindow.name);
        }

        [Fact]
        public void Tournament_OpensAtArenaGloryFortyWithDialogThenTellsWhenNoneIsRunning()
        {
            BuildMainMenu();
            GameData.GetGameData().CurrentArenaGlory = 39;
            Locker(Prefabs());
            // At glory 39 the tournament is expected to be closed while the arena stays available.
            Assert.False(ManagerModeLocker.IsAvailableTournamentMode());
            Assert.True(ManagerModeLocker.IsAvailableArenaMode());
            var tournament = LockButton<LockModeButtonToBattleRoyale>("noTournamentWindowPrefab", "noTournamentNoArenaWindowPrefab");
            Assert.Same(locked, LockImage(tournament));
            tournament.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(XLocalization.Get("tournament@closed"), Dialog("_dialogContent").text);
            PressOk();
            // For this button the first field, noTournamentWindowPrefab, holds the "Primary"
            // template.
            Assert.Equal("Primary(Clone)", MainMenuManager.Inst.ActiveWindow.name);

            GameData.GetGameData().CurrentArenaGlory = 40;
            Locker(Prefabs());
            Assert.Equal(XLocalization.Get("tournament@open"), Dialog("_dialogTitle").text);
            PressOk();
            Assert.Equal(UiManageablePanelType.BattlePanel, ActiveWindow());

            tournament.GetComponent<Button>().onClick.Invoke();
            // With the tournament open but none running, a click is expected to show the
            // no-tournament title and content.
            Assert.Equal(XLocalization.Get("Tournament@notournament@head"), Dialog("_dialogTitle").text);
            Assert.Equal(XLocalization.Get("Tournament@nextturnament"), Dialog("_dialogContent").text);
        }
    }
}
