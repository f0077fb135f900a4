/*
 * Exercises the deathmatch lobby and the battle result handlers against the game's static state.
 * Gold, glory, bet and difficulty are set directly or saved, and the UI is reached by clone paths
 * or built by hand. Battles are started and finished through StaticBattleGenerator. Saved values
 * are checked after GameData.Unload, so the checks go through a fresh GetGameData, and tournament
 * rewards rely on LiveTournament running first.
 */
using System;
using System.Linq;
using System.Reflection;
using BattleGenerator;
using DZ_RPG_Engine;
using Game.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 40: the arena lobby's deathmatch settings and difficulty; the result handlers that pay when a battle ends.
    public class ArenaLobbyTests : MenuTest
    {
        /// <summary>
        /// The bet and difficulty multiplier are private statics of DeathMatchSettings; resetting
        /// them to 10 and 1 keeps one test's changes out of the next.
        /// </summary>
        public ArenaLobbyTests() : base(typeof(DMSettings), typeof(StaticBattleGenerator))
        {
            typeof(DeathMatchSettings).GetField("_currentBet", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 10);
            typeof(DeathMatchSettings).GetField("_difficultMultiplier", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 1);
        }

        /// <summary>
        /// Gold is set before the settings are built. The fight button, with an Image and a child
        /// Text named label, is handed in by name before Wire runs over the settings' transform.
        /// </summary>
        static DeathMatchSettings Settings(int gold)
        {
            GameData.GetGameData().CurrentGold = gold;
            return Engine.Build(() =>
            {
                var settings = Make<DeathMatchSettings>();
                var fight = new GameObject("_btnFight", typeof(Image));
                new GameObject("label", typeof(Text)).transform.SetParent(fight.transform);
                Set(settings, "_btnFight", fight);
                Wire(settings, settings.transform);
                return settings;
            });
        }

        /// <summary>
        /// Both helpers look a child up by path under the component; with a wrong path, Find gives
        /// null and the call throws.
        /// </summary>
        static string Text(Component c, string child) { return c.transform.Find(child).GetComponent<Text>().text; }
        static bool Shown(Component c, string child) { return c.transform.Find(child).gameObject.activeSelf; }

        /// <summary>
        /// The result is built from CurrentBattleParams, which Start has just set, so it refers to
        /// the same battle that was started.
        /// </summary>
        static BattleResult Fight(BattleStartParams battle, bool won, int kills)
        {
            StaticBattleGenerator.Start(battle);
            StaticBattleGenerator.Finish(new BattleResult(StaticBattleGenerator.CurrentBattleParams, won, kills));
            return StaticBattleGenerator.LastResult;
        }

        /// <summary>
        /// The tournament lasts 24 hours and started an hour before the server clock, which reads
        /// as now, so it is running during the test.
        /// </summary>
        static void LiveTournament()
        {
            PlayerDataManager.GetServerTime = () => DateTime.UtcNow;
            PlayerDataManager.IsDataLoaded = true;
            var tournament = JsonUtility.FromJson<AvailableTournamentModel>("{\"durationHours\":24,\"tournamentIndex\":1,\"leaderBoardIndex\":2,\"tournamentId\":8}");
            tournament.StartDateTime = DateTime.UtcNow.AddHours(-1);
            PlayerDataManager.SetAvailableTournament(tournament);
        }

        /// <summary>
        /// Gold and glory are saved before the main menu loads. Frames are run after the load and
        /// after the arena button before the active window is read.
        /// </summary>
        static Transform OpenArenaLobby(int gold, int glory)
        {
            PlayerPrefs.SetInt("NewGameCheck", 1);
            GameData.GetGameData().CurrentGold = gold;
            GameData.GetGameData().CurrentArenaGlory = glory;
            GameData.GetGameData().Save();
            Host.Scenes.Register();
            SceneManager.LoadScene((int)Scene.MainMenu);
            Engine.Frames(2);
            GameObject.Find("MainMenuCanvas/Windows/MainWindow(Clone)/ArenaButton").GetComponent<Button>().onClick.Invoke();
            Engine.Frames(2);
            return GladiatorMainMenu.MainMenuManager.Inst.ActiveWindow;
        }

        [Fact]
        public void ArenaCard_TakesItsBetAndStartsADeathmatchWithBotsInItsArenaThatFightsToAResult()
        {
            PlayerPrefs.SetInt("GdprState", (int)GdprState.Accepted);
            // Index TutorialArena + 2 is registered as Arena2, so the deathmatch for scene 2 has a
            // scene to load; its builder makes an empty arena object.
            SceneManager.Register((int)Scene.TutorialArena + 2, "Arena2", () => new GameObject("arena"));
            var lobby = OpenArenaLobby(100, 30);
            // With 100 gold and 30 glory, Card1 offers a bet of 50. Starting it takes 50 gold,
            // leaving 50, and makes 50 the current bet.
            Assert.Equal("50", Text(lobby, "Card1/_betText"));

            lobby.Find("Card1/Start").GetComponent<Button>().onClick.Invoke();
            Engine.Frames(2);
            Assert.Equal(50, GameData.GetGameData().CurrentGold);
            Assert.Equal(50, DMSettings.CurrentBet);
            GladiatorMainMenu.MainMenuManager.Inst.ActiveWindow.Find("Fight").GetComponent<Button>().onClick.Invoke();

            var battle = Assert.IsType<BattleSPDeathMatch>(StaticBattleGenerator.CurrentBattleParams);
            Assert.Equal(2, battle.SceneID);
            Assert.Same(GameData.GetGameData().MainCharacter, battle.Warriors[0]);
            Assert.Equal(5, battle.Warriors.Skip(1).Count(bot => bot != null && !bot.ControlledByPlayer));
            Assert.Equal(5, DMSettings.CurrentGloryReward);
            // Each RunUntil has a limit and its bool is asserted, so a battle that never loads or
            // never ends fails the test.
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Arena2", 600));

            // The bots carry their swords and the deathmatch fights to a result panel.
            Assert.True(Engine.RunUntil(() => StaticBattleGenerator.LastResult != null, 3000));
            Assert.True(Engine.RunUntil(() => (GameObject.Find("BattleCanvas/VictoryPanel(Clone)") ?? GameObject.Find("BattleCanvas/DefeatPanel(Clone)")) != null, 500));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ArenaCards_LockedBelowTheirGloryAndOpenWithTheChainsBreaking()
        {
            var lobby = OpenArenaLobby(10, 20);
            Assert.True(Shown(lobby, "Card0/Buy"));
            Assert.Equal("Buy the entry", Text(lobby, "Card0/_hintText"));
            // The entry button is clicked through the event system's pointer-click handler; with
            // 10 gold, the store's deficit gold panel opens.
            UnityEngine.EventSystems.ExecuteEvents.Execute(lobby.Find("Card0/Buy").gameObject, new UnityEngine.EventSystems.PointerEventData(null), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
            Engine.Step();
            Assert.True(InAppsManager.Instance.transform.Find("DeficitGoldPanel").gameObject.activeSelf);
            Assert.True(Shown(lobby, "Card2/Lock"));
            Assert.False(Shown(lobby, "Card2/Start"));
            // At 20 glory, Card2 still lacks 40. Card1 unlocks after half a second, showing its
            // chains.
            Assert.Equal("Not enough glory: 40 more needed", Text(lobby, "Card2/_hintText"));

            Engine.Seconds(0.5f);
            Assert.False(Shown(lobby, "Card1/Lock"));
            Assert.True(Shown(lobby, "Card1/Chains"));
            Assert.True(DMAsset.Instance.ArenaConfigurations[1].Unlocked);
        }

        [Fact]
        public void Bet_IsAtLeastTenAndAtMostTheGoldUpToAHundred()
        {
            // The bet is capped at 100 though 500 gold is held, and the maximum win reads 500.
            // With 30 gold, adding 10 is capped at 30, and taking 50 away stops at 10.
            var settings = Settings(500);
            settings.AddBet(500);
            Assert.Equal(100, DeathMatchSettings.CurrentBet);
            Assert.Equal("500", Text(settings, "_maximumWinningCounterText"));

            GameData.GetGameData().CurrentGold = 30;
            settings.AddBet(10);
            Assert.Equal(30, DeathMatchSettings.CurrentBet);
            settings.AddBet(-50);
            Assert.Equal("10", Text(settings, "_text"));
        }

        [Fact]
        public void TooLittleGold_StartsNothingAndAnAdGivesTheGoldForABet()
        {
            // With 5 gold, the ad panel shows and starting a deathmatch only opens the
            // not-enough-gold dialog. The watched ad then brings gold to 10, the lowest bet.
            var settings = Settings(5);
            Assert.True(Shown(settings, "_betForAdsPanel"));
            Assert.Equal(10, InAppsManager.difficitGold);

            settings.StartDeathMatch();
            Assert.True(Shown(settings, "_notEnoughGoldDialog"));
            Assert.Null(StaticBattleGenerator.CurrentBattleParams);

            settings.ShowAd();
            Engine.Frames(3);
            Assert.Equal(10, GameData.GetGameData().CurrentGold);
            Assert.True(Shown(settings, "_adWatchedDialog"));
            Assert.True(Shown(settings, "_betPanel"));
            Assert.False(Shown(settings, "_notEnoughGoldDialog"));
        }

        [Fact]
        public void Difficulty_CyclesThroughThreeLevelsAndTheShowerNamesIt()
        {
            var settings = Settings(100);
            // Going down from 1 wraps to 3. With a bet of 10 the maximum win becomes 150; together
            // with 500 at bet 100 and multiplier 1, this fits bet × 5 × multiplier.
            settings.DownDifficult();
            Assert.Equal(3, DeathMatchSettings.DifficultMultiplier);
            Assert.Equal("150", Text(settings, "_maximumWinningCounterText"));

            // The shower reads the difficulty on its first step; after GrowDifficult wraps 3 back
            // to 1, it is refreshed by calling Show.
            var shower = Engine.Build(() => new GameObject("Difficulty", typeof(Text), typeof(DeathmatchDificultShower)));
            Engine.Step();
            Assert.Equal("Hard", shower.GetComponent<Text>().text);

            settings.GrowDifficult();
            shower.GetComponent<DeathmatchDificultShower>().Show();
            Assert.Equal(1, DeathMatchSettings.DifficultMultiplier);
            Assert.Equal("Easy", shower.GetComponent<Text>().text);
        }

        [Fact]
        public void Finish_WinPaysKillsWinGoldAndStoryProgress_LossPaysNothing()
        {
            GameData.GetGameData().CurrentGold = 100;
            BattleResult finished = null;
            StaticBattleGenerator.OnFinish += r => finished = r;

            // A win with 2 kills raises gold from 100 to 160, which fits 2 kills at 10 plus 40 for
            // the win, and advances the story by one. The reload shows both were saved; the later
            // loss with 3 kills changes neither.
            var won = Fight(new BattleSPDeathMatch(1, new BattleResultHandler(10, 40, 1, 1), new HumanCharacter[4]), true, 2);
            Assert.Same(won, finished);
            GameData.Unload();
            Assert.Equal(160, GameData.GetGameData().CurrentGold);
            Assert.Equal(1, GameData.GetGameData().CurrentProgress);

            Fight(new BattleSPDeathMatch(1, new BattleResultHandler(10, 40, 1, 1), new HumanCharacter[4]), false, 3);
            Assert.Equal(160, GameData.GetGameData().CurrentGold);
            Assert.Equal(1, GameData.GetGameData().CurrentProgress);
        }

        [Fact]
        public void ArenaWin_WithMoreThanFourKillsInALiveTournamentBringsATicket()
        {
            LiveTournament();
            int tickets = PlayerDataManager.GetCurrency(Currency.BattlePass);
            // A chance of 1 makes the draw certain, so only the kill count decides: 4 kills give
            // no ticket, 5 give one, and the balance rises by exactly one.
            DMAsset.Instance.ArenaConfigurations[1].energyRewardChance = 1f;

            Assert.Equal(0, Fight(new BattleSPDeathMatch(2, new BattleResultHandler(20, 0, 1, 0), new HumanCharacter[6]), true, 4).TournamentTicketCount);
            Assert.Equal(1, Fight(new BattleSPDeathMatch(2, new BattleResultHandler(20, 0, 1, 0), new HumanCharacter[6]), true, 5).TournamentTicketCount);
            Assert.Equal(tickets + 1, PlayerDataManager.GetCurrency(Currency.BattlePass));
        }

        [Fact]
        public void BattleRoyal_PaysPointsAndABonusPackForEachStepReached()
        {
            LiveTournament();

            int medals = PlayerDataManager.GetCurrency(Currency.MedalRed);
            // A won royal with 3 kills gives 6 points and 2 bonus packs. A lost one with no kills
            // adds 1 point and no pack, and the red medals rise by the same 7.
            Fight(new BattleRoyalStartParams(1, new BattleRoyalResultHandler(0, 0, 1, 0), new HumanCharacter[6]), true, 3);
            Assert.Equal(6, PlayerDataManager.GetCurrentTournamentUser().CountPoint);
            Assert.Equal(2, PlayerDataManager.GetCurrentTournamentUser().CountTakeBonusPack);

            Fight(new BattleRoyalStartParams(1, new BattleRoyalResultHandler(0, 0, 1, 0), new HumanCharacter[6]), false, 0);
            Assert.Equal(7, PlayerDataManager.GetCurrentTournamentUser().CountPoint);
            Assert.Equal(2, PlayerDataManager.GetCurrentTournamentUser().CountTakeBonusPack);
            Assert.Equal(medals + 7, PlayerDataManager.GetCurrency(Currency.MedalRed));
        }
    }
}
