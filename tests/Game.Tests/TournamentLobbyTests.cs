/*
 * Runs the tournament lobby from the main menu scene: it shows tickets, timers, points and bonus
 * cards, starts a battle against a rival with bonuses, lets the player take a bonus card, and
 * handles a lack of tickets. The constructor accepts GDPR, marks the new-game check, ties server
 * time to the local UTC clock and sets an available 24-hour tournament that began an hour ago; the
 * timer checks depend on that. OpenLobby sets gold and tickets, loads the main menu and clicks the
 * tournament button. Window, Text and Click act on whichever window MainMenuManager currently
 * shows, and Click waits two frames for the UI to react.
 */
using System;
using System.Linq;
using BattleGenerator;
using Game.Framework.Systems;
using GladiatorMainMenu;
using PeldaTia;
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 41: the tournament lobby opened from the main menu; its bonus cards and the panel that sells tickets.
    public class TournamentLobbyTests : MenuTest
    {
        public TournamentLobbyTests() : base(typeof(StaticBattleGenerator))
        {
            PlayerPrefs.SetInt("GdprState", (int)GdprState.Accepted);
            PlayerPrefs.SetInt("NewGameCheck", 1);
            PlayerDataManager.GetServerTime = () => DateTime.UtcNow;
            PlayerDataManager.IsDataLoaded = true;
            var tournament = JsonUtility.FromJson<AvailableTournamentModel>("{\"durationHours\":24,\"tournamentIndex\":1,\"leaderBoardIndex\":2,\"tournamentId\":8}");
            // The start time is set after parsing, so with the 24-hour duration a little under 23
            // hours remain, which TournamentTimer shows as "22h" plus minutes.
            tournament.StartDateTime = DateTime.UtcNow.AddHours(-1);
            PlayerDataManager.SetAvailableTournament(tournament);
        }

        /// <summary>
        /// Always the window now active, so after each Click these helpers act on whatever window
        /// that click opened.
        /// </summary>
        static Transform Window { get { return MainMenuManager.Inst.ActiveWindow; } }
        static string Text(string child) { return Window.Find(child).GetComponent<Text>().text; }
        static void Click(string child) { Window.Find(child).GetComponent<Button>().onClick.Invoke(); Engine.Frames(2); }

        // The tournament button of the main window, open once the arena glory has unlocked the mode.
        static void OpenLobby(int tickets, int gold = 0)
        {
            GameData.GetGameData().UnlockTournamentMode = 2;
            GameData.GetGameData().CurrentGold = gold;
            GameData.GetGameData().Save();
            PlayerDataManager.RemoveTournamentEnergyUser(0);
            PlayerDataManager.GetCurrentAccount().SetAmountCurrency(Currency.BattlePass, tickets);
            // The last energy update is 10 minutes back, and the TicketTimer check expects a
            // reading that starts with "19:".
            PlayerDataManager.GetCurrentAccount().LastUpdateEnergy = DateTime.UtcNow.AddMinutes(-10);
            Host.Scenes.Register();
            // The main menu is loaded by its build index after the game's scenes are registered,
            // and two frames let it start before the button is clicked.
            SceneManager.LoadScene((int)Scene.MainMenu);
            Engine.Frames(2);
            Click("TournamentButton");
        }

        [Fact]
        public void Lobby_ShowsTicketsTimerPointsAndTimeLeft_StartSpendsATicketAgainstRivalsWithTheirBonuses()
        {
            var bonuses = PlayerDataManager.GetProfileTournament().TournamentSettingsModel.TournamentBonusesProfiles;
            var myStrength = bonuses.First(b => b.TournamentBonusModel.TargetType == TargetType.User && b.TournamentBonusModel.StatType == StatType.Strength);
            // The rival is a copy of the player's own saved tournament user, decompressed from the
            // save string, and it is given the user-targeted strength and health bonuses.
            var rival = JsonUtility.FromJson<TournamentUserModel>(PlayerDataManager.DecompressString(PlayerDataManager.GetStringSave()));
            rival.AddTournamentBonus(myStrength);
            rival.AddTournamentBonus(bonuses.First(b => b.TournamentBonusModel.TargetType == TargetType.User && b.TournamentBonusModel.StatType == StatType.Health));
            var profile = ScriptableObject.CreateInstance<PeldaTia.Framework.Data.Profiles.Items.TournamentUserProfile>();
            profile.TournamentUserModel = rival;
            PlayerDataManager.SetEnemyTournamentUser(new System.Collections.Generic.List<PeldaTia.Framework.Data.Profiles.Items.TournamentUserProfile> { profile });
            OpenLobby(2);
            Assert.NotNull(Window.GetComponent<BattleRoyaleWindow>());
            Assert.Equal("2/10", Text("TicketsCount"));
            Assert.StartsWith("19:", Text("TicketTimer"));
            Assert.Equal(PlayerDataManager.GetCurrency(Currency.MedalRed).ToString(), Text("TournamentPoints"));
            Assert.Matches("^22h [0-9]+min$", Text("TournamentTimer"));
            // With two tickets the lobby shows "2/10", and a single kill is needed for the next
            // card.
            Assert.Equal("Kills to the next card: 1", Text("bonusDounCountText"));

            Click("ToBattle");
            // Starting spends one ticket, going from 2 to 1.
            Assert.Equal(1, PlayerDataManager.GetCurrency(Currency.BattlePass));
            var battle = Assert.IsType<BattleRoyalStartParams>(StaticBattleGenerator.CurrentBattleParams);
            Assert.Equal(2, battle.Warriors.Length);
            Assert.True(battle.Warriors[0].ControlledByPlayer);
            // The rival's strength is the player's plus the strength bonus amount and its health
            // is higher, while passive block, which got no bonus, is equal.
            Assert.Equal(battle.Warriors[0].MaxSterngth + myStrength.TournamentBonusModel.Amount, battle.Warriors[1].MaxSterngth);
            Assert.True(battle.Warriors[1].MaxHealth > battle.Warriors[0].MaxHealth);
            Assert.Equal(battle.Warriors[0].MaxPassiveBlock, battle.Warriors[1].MaxPassiveBlock);
            // Loading the arena may take up to 600 steps, and the fight up to 3000 more before a
            // result is recorded.
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Arena4", 600));

            // The rival closes in and the battle ends through its result handler: a red medal for the loss.
            int medals = PlayerDataManager.GetCurrency(Currency.MedalRed);
            Assert.True(Engine.RunUntil(() => StaticBattleGenerator.LastResult != null, 3000));
            Assert.IsType<BattleRoyalStartParams>(StaticBattleGenerator.LastResult.StartParams);
            Assert.Equal(medals + 1, PlayerDataManager.GetCurrency(Currency.MedalRed));
        }

        [Fact]
        public void BonusPack_OfferedFirst_TheCardTakenIsAddedAndListedInTheBonusWindow()
        {
            // One pending bonus pack makes the lobby open on the BonusPanel, with Back hidden
            // until a card is taken.
            PlayerDataManager.GetCurrentTournamentUser().CountTakeBonusPack = 1;
            OpenLobby(2);
            var panel = Window.GetComponent<BonusPanel>();
            Assert.NotNull(panel);
            Assert.False(Window.Find("Back").gameObject.activeSelf);
            var offered = PlayerDataManager.GetCurrentTournamentUser().LastBonusPackProfiles;
            // Three distinct cards are offered, each with an id from 40 to 44.
            Assert.Equal(3, offered.Select(b => b.Id).Distinct().Count());
            Assert.All(offered, b => Assert.InRange(b.Id, 40, 44));
            var card = offered[0];

            // The first card is selected and taken; it is added to the user's bonuses with its
            // amount, the pending pack count drops to 0, and the third card slot is hidden.
            Click("Card0/Select");
            Click("Take");
            var progress = PlayerDataManager.GetCurrentTournamentUser();
            Assert.Contains(progress.BonusProfiles, b => b.Id == card.Id);
            Assert.Equal(card.TournamentBonusModel.Amount, progress.GetBonusAmount(card.TournamentBonusModel.TargetType, card.TournamentBonusModel.StatType));
            Assert.Equal(0, progress.CountTakeBonusPack);
            Assert.False(Window.Find("Card2").gameObject.activeSelf);

            Click("Back");
            Assert.NotNull(Window.GetComponent<BattleRoyaleWindow>());
            Click("ShowBonuses");
            // Cards targeting Me are listed under Buffs and others under Debuffs; exactly one view
            // must hold the very same profile object.
            var listed = Window.Find(card.TournamentBonusModel.TargetType == TargetType.Me ? "Buffs" : "Debuffs").GetComponentsInChildren<BonusElementView>();
            Assert.Same(card, Assert.Single(listed).Profile);
            // The amount label lives under a child named TargetType followed by StatType, and it
            // shows the amount as a whole number.
            Assert.Equal(((int)card.TournamentBonusModel.Amount).ToString(), Text(card.TournamentBonusModel.TargetType + "" + card.TournamentBonusModel.StatType + "/Amount"));
        }

        [Fact]
        public void NoTickets_StartShowsThePanel_GoldShortOpensTheStore_ElseBuysATicket()
        {
            // The player has no tickets and 300 gold, so starting is refused and no battle
            // parameters are set.
            OpenLobby(0, 300);
            Click("ToBattle");
            Assert.Null(StaticBattleGenerator.CurrentBattleParams);
            Assert.True(Window.Find("NotEnoughTickets").gameObject.activeSelf);
            // BuyTicket stays hidden while gold is short of the ticket price.
            Assert.False(Window.Find("NotEnoughTickets/BuyTicket").gameObject.activeSelf);
            Click("NotEnoughTickets/BuyGold");
            // The deficit is 200: the ticket costs 500, as the 600 to 100 purchase below confirms,
            // minus the 300 held.
            Assert.Equal(200, InAppsManager.difficitGold);
            Assert.NotNull(GameObject.Find("CanvasInApps(Clone)"));

            // One frame lets the panel see the new gold and show BuyTicket.
            GameData.GetGameData().CurrentGold = 600;
            Engine.Frames(1);
            Click("NotEnoughTickets/BuyTicket");
            Assert.Equal(1, PlayerDataManager.GetCurrency(Currency.BattlePass));
            // Buying at 600 gold gives one ticket and leaves 600 − 500 = 100.
            Assert.Equal(100, GameData.GetGameData().CurrentGold);
            Assert.True(Window.Find("NotEnoughTickets/toArenaButton").GetComponent<Button>().interactable);
            // Once a ticket is held, the arena button is usable and opens the arena window.
            Click("NotEnoughTickets/toArenaButton");
            Assert.Equal(UiManageablePanelType.Arena, ActiveWindow());

            // The lobby opened again over the arena: back from it goes to the arena.
            MainMenuManager.Inst.ShowWindow(MainMenuManager.WindowPrefubsStack.Last());
            MainMenuManager.Inst.ShowPrevWindow();
            Assert.Equal(UiManageablePanelType.Arena, ActiveWindow());
        }
    }
}
