/*
 * Startup and the main menu are driven through real scene loads and Engine steps: the loader scene
 * with cloud save, the GDPR country check and the choice between tutorial and main menu, the
 * menu's window stack, local save file handling, cloud save and tournament data through
 * PlayFabClientAPI, the leaderboard, message dialogs, reminders and loading tips. StartGame loads
 * the loader, and ReturningPlayer writes a save with tutorial progress so the loader goes on to
 * the main menu. Connect sets an active tournament and waits for the cloud saver to finish
 * loading. Some tests call Engine.Reset and move Application.persistentDataPath to a second folder
 * to start again as a second device that shares the same server file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Framework.Systems;
using GladiatorMainMenu;
using LoadTimeTracker;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BootTests : EngineTest
    {
        /// <summary>
        /// Clicks the Button on the active object at that path; GameObject.Find does not see
        /// inactive objects.
        /// </summary>
        static void Click(string path) { GameObject.Find(path).GetComponent<Button>().onClick.Invoke(); }

        /// <summary>
        /// Loads build index 0, the scene the tests then see named BattleAlfa with LoaderCanvas,
        /// and runs its first frame.
        /// </summary>
        static void StartGame()
        {
            Host.Scenes.Register();
            SceneManager.LoadScene(0);
            Engine.Step();
        }

        /// <summary>
        /// A save with TutorialProgress 1 makes the loader treat the player as returning; unloading
        /// drops the cached GameData so the next GetGameData reads the file.
        /// </summary>
        static void ReturningPlayer()
        {
            GameData.GetGameData().TutorialProgress = 1;
            GameData.GetGameData().Save();
            GameData.Unload();
        }

        [Fact]
        public void LoaderWaitsForCloudAndGdprThenOpensTheMainMenu()
        {
            ReturningPlayer();
            // "DE" lies inside the GDPR region, so the loader must wait on the consent panel.
            GeoLookupStandIn.Start("DE");
            StartGame();
            // Three seconds in, the cloud saver has finished loading but the loader is still in
            // BattleAlfa, held by the panel.
            Engine.Seconds(3);
            Assert.Equal("BattleAlfa", SceneManager.GetActiveScene().name);
            Assert.True(GameObject.Find("CloudSaver").GetComponent<CloudSaverInitializer>().FinishedLoading);
            Assert.True(GameObject.Find("LoaderCanvas/Gdpr/GdprPanel").activeSelf);

            Click("LoaderCanvas/Gdpr/GdprPanel/Accept");
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 300));
            Assert.Equal((int)GdprState.Accepted, PlayerPrefs.GetInt("GdprState"));
            Assert.NotNull(MainMenuManager.Inst.ActiveWindow);

            // Switching to the main menu from the menu passes through BattleAlfa first: two frames
            // later it is active, and MainMenu follows.
            SceneSwitcher.SwitchScene(Scene.MainMenu);
            Engine.Frames(2);
            Assert.Equal("BattleAlfa", SceneManager.GetActiveScene().name);
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 300));
        }

        [Theory]
        [InlineData("US", false)]
        [InlineData(null, true)]
        public void GdprDialog_OutsideTheGdprTheLoaderGoesOn_WithTheLookupDownTheDialogShows(string country, bool dialog)
        {
            ReturningPlayer();
            // With country null the lookup is never started, so the loader gets no country.
            if (country != null) GeoLookupStandIn.Start(country);
            StartGame();
            Assert.Equal(!dialog, Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 300));
            Assert.Equal(dialog, GameObject.Find("LoaderCanvas/Gdpr/GdprPanel") != null);
            // A country outside the region records NotEuCountry and the loader goes on; with no
            // answer the state is Rejected while the panel waits for the player.
            Assert.Equal(dialog ? GdprState.Rejected : GdprState.NotEuCountry, (GdprState)PlayerPrefs.GetInt("GdprState"));
        }

        [Fact]
        public void GdprLookupWaitingForASilentServiceDoesNotHoldTheFrames()
        {
            // Port 0 lets the OS pick a free port; the listener takes TCP connections into its
            // backlog but never replies, so a request to it gets no answer.
            var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                Set(Make<GeoCountry>(), "_geoServiceUrl", "http://" + silent.LocalEndpoint + "/json");
                var clock = System.Diagnostics.Stopwatch.StartNew();
                // Five frames must pass in under 10 seconds, so the geo request may not hold the
                // frame loop while the server stays silent.
                Engine.Frames(5);
                Assert.InRange(clock.Elapsed.TotalSeconds, 0, 10);
            }
            finally { silent.Stop(); }
        }

        [Fact]
        public void NewPlayerGoesToTheTutorialArena()
        {
            PlayerPrefs.SetInt("GdprState", (int)GdprState.Accepted);
            // No ReturningPlayer here, so the new save has no tutorial progress; the tutorial
            // scene is registered with a builder that makes a bare "arena" object.
            SceneManager.Register((int)Scene.TutorialArena, "TutorialArena", () => new GameObject("arena"));
            StartGame();
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "TutorialArena", 600));
        }

        [Fact]
        public void GdprWithdrawRejectsAndReloads()
        {
            PlayerPrefs.SetInt("GdprState", (int)GdprState.Accepted);
            var withdraw = Make<GdprWithdraw>();
            // An empty HideIfNotGdpr list gives Withdraw nothing to hide.
            withdraw.HideIfNotGdpr = new GameObject[0];
            Host.Scenes.Register();
            // Withdrawing stores Rejected at once, and by the next step BattleAlfa has been loaded
            // again.
            withdraw.Withdraw();
            Assert.Equal((int)GdprState.Rejected, PlayerPrefs.GetInt("GdprState"));
            Engine.Step();
            Assert.Equal("BattleAlfa", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void WindowStackBackButtonsAndExitConfirmation()
        {
            Host.Scenes.Register();
            SceneManager.LoadScene((int)Scene.MainMenu);
            Engine.Frames(2);
            var manager = MainMenuManager.Inst;
            Assert.Equal("MainWindow(Clone)", manager.ActiveWindow.name);
            Assert.True(GameObject.Find("MainMenuCanvas/Header/SettingsButton").activeSelf);

            Click("MainMenuCanvas/Windows/MainWindow(Clone)/LeaderboardButton");
            Engine.Frames(2);
            Assert.Equal("Leaderboard(Clone)", manager.ActiveWindow.name);
            Assert.Equal("Leaderboard", GameObject.Find("MainMenuCanvas/Header/Title").GetComponent<Text>().text);
            Assert.True(GameObject.Find("MainMenuCanvas/Header/MenuButton").activeSelf);
            // Find returning null means the settings button is inactive or gone while a window
            // other than the main one is open.
            Assert.Null(GameObject.Find("MainMenuCanvas/Header/SettingsButton"));

            Click("MainMenuCanvas/Header/MenuButton");
            Engine.Frames(2);
            Assert.Equal("MainWindow(Clone)", manager.ActiveWindow.name);

            // A second visit to the menu shows the same window prefabs, so the stack knows the window it holds.
            Click("MainMenuCanvas/Windows/MainWindow(Clone)/ArenaButton");
            // The prefab on top of the stack after opening the arena; after a new menu scene the
            // same reference must be on top again.
            var arena = MainMenuManager.WindowPrefubsStack.Peek();
            SceneManager.LoadScene((int)Scene.MainMenu);
            Engine.Frames(2);
            Click("MainMenuCanvas/Header/MenuButton");
            Engine.Frames(2);
            Click("MainMenuCanvas/Windows/MainWindow(Clone)/ArenaButton");
            Assert.Same(arena, MainMenuManager.WindowPrefubsStack.Peek());
            // Inst is read again because the scene reload made a new manager.
            manager = MainMenuManager.Inst;

            // Escape asks to exit; Cancel must not request a quit, and a second Escape answered
            // with Ok must.
            Input.Press(KeyCode.Escape);
            Engine.Step();
            Assert.Equal(XLocalization.Get("confirmExitTitle"), GameObject.Find("MessagesManager(Clone)/Dialog/Title").GetComponent<Text>().text);
            Click("MessagesManager(Clone)/Dialog/Choose/Cancel");
            Assert.False(Engine.QuitRequested);
            Input.Press(KeyCode.Escape);
            Engine.Step();
            Click("MessagesManager(Clone)/Dialog/Choose/Ok");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void LocalSaveStarterPackAndDatedGold()
        {
            var data = GameData.GetGameData();
            // A new game starts with a single purchased item.
            Assert.Single(data.GetPurchasedItems());
            data.CurrentGold = 40;
            data.Save();
            // Unloading and reading again shows the 40 went through the file.
            GameData.Unload();
            Assert.Equal(40, GameData.GetGameData().CurrentGold);

            // The starter pack adds 3500 gold (40 to 3540) and 15 dated rewards, and sets a
            // starter pack notification.
            GameData.GetGameData().AddComplitedNonConsameblePurchase("com.lornemex.gg.start.pack.low");
            Assert.Equal(3540, GameData.GetGameData().CurrentGold);
            Assert.Equal(15, GameData.GetGameData().RewardsByDates.Count);
            Assert.NotNull(NotifyController.GetNotificationStatic(NotificationType.starterPackInApp));

            // The first dated reward is replaced with 500 due yesterday; InAppsGoldChecker pays it
            // on its first step, 3540 + 500 = 4040, and shows 500 in the reward message.
            GameData.GetGameData().RewardsByDates[0] = new GameData.GoldRewardByDate(500, DateTime.Now.AddDays(-1), "x");
            Make<InAppsGoldChecker>();
            Engine.Step();
            Assert.Equal(4040, GameData.GetGameData().CurrentGold);
            Assert.Equal("500", GameObject.Find("MessagesManager(Clone)/Reward/Text").GetComponent<Text>().text);

            // A save that fails on a full disk tells the player and keeps the game that is played.
            var saveFile = Path.Combine(DataPath, "gladiatorSaveFile_ver03.bin");
            File.Delete(saveFile);
            // Writes to /dev/full fail with a no-space error, so the save file path now leads to a
            // disk that is always full.
            File.CreateSymbolicLink(saveFile, "/dev/full");
            GameData.GetGameData().Save();
            // The gold in memory stays 4040 and an error dialog shows.
            Assert.Equal(4040, GameData.GetGameData().CurrentGold);
            Assert.True(GameObject.Find("MessagesManager(Clone)/Dialog").activeSelf);
            File.Delete(saveFile);

            // Clear gives a new game with 0 gold, and RemoveSaveFile leaves no file starting with
            // gladiatorSave in DataPath.
            GameData.Clear();
            Assert.Equal(0, GameData.GetGameData().CurrentGold);
            GameData.RemoveSaveFile();
            Assert.Empty(Directory.GetFiles(DataPath, "gladiatorSave*"));
        }

        [Fact]
        public void BrokenLocalSaveIsReplacedWithANewGame()
        {
            // The file holds text that is not a save, so GetGameData falls back to a new game with
            // 0 gold and shows a dialog.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "gladiatorSaveFile_ver03.bin"), "not a save");
            Assert.Equal(0, GameData.GetGameData().CurrentGold);
            Assert.True(GameObject.Find("MessagesManager(Clone)/Dialog").activeSelf);
        }

        static void Connect()
        {
            // The tournament starts an hour back, its date formatted with InvariantCulture.
            PlayFabStandIn.SetTitleData("ActiveTournament", "{\"startDateTime\":\"" + DateTime.UtcNow.AddHours(-1).ToString(System.Globalization.CultureInfo.InvariantCulture) + "\",\"durationHours\":24,\"tournamentIndex\":1,\"leaderBoardIndex\":1,\"tournamentId\":8}");
            var saver = Make<CloudSaverInitializer>();
            Make<CloudSaverUpdater>();
            // The initializer starts with the device-id kind of cloud save, and Connect waits
            // until it has finished loading.
            saver.StartSaverInitializer(CloudSaveType.AndroidDeviceId);
            Assert.True(Engine.RunUntil(() => saver.FinishedLoading, 300));
        }

        [Fact]
        public void CloudSaveLoadsOnTheNextRun()
        {
            // The server file sits beside DataPath rather than inside it, so both data folders the
            // test uses share it; it is unset in finally.
            PlayFabStandIn.FilePath = Path.Combine(DataPath, "..", Path.GetFileName(DataPath) + "-server.json");
            try
            {
                bool connected = false;
                Exception refused = null;
                // With DontCloudSave the failure callback must already have run when
                // InitializeAndConnect returns, and the success callback never.
                CloudSaver.InitializeAndConnect(null, CloudSaveType.DontCloudSave, () => connected = true, e => refused = e);
                Assert.False(connected);
                Assert.NotNull(refused);
                Connect();
                Assert.True(CloudSaver.Instance.IsConnectedToPlayfab);
                // Waits one full CloudSaver.SaveTimeout after connecting, then changes gold, glory
                // and the main character's health; the next 2 seconds must be enough for them to
                // reach the server, since the second device reads them from there.
                Engine.Seconds(CloudSaver.SaveTimeout);
                GameData.GetGameData().CurrentGold = 777;
                GameData.GetGameData().CurrentArenaGlory = 12;
                Make<ManagableMainCharacterAdapter>().MaxHealth = 150.5f;
                Engine.Seconds(2);

                // The engine and player data are reset and persistentDataPath moved, so the second
                // Connect starts from an empty local save and the values can only come from the
                // server.
                Engine.Reset();
                Application.persistentDataPath = DataPath + "-second-device";
                ResetPlayerData();
                ResetGame();
                Connect();
                Assert.Equal(777, GameData.GetGameData().CurrentGold);
                Assert.Equal(12, GameData.GetGameData().CurrentArenaGlory);
                Assert.Equal(150.5f, GameData.GetGameData().MainCharacter.MaxHealth);
            }
            finally
            {
                PlayFabStandIn.FilePath = null;
            }
        }

        [Fact]
        public void WithoutATournamentBothStartsReachTheMainMenu()
        {
            // The same shared server file as the cloud save test.
            PlayFabStandIn.FilePath = Path.Combine(DataPath, "..", Path.GetFileName(DataPath) + "-server.json");
            try
            {
                // Each start uses its own data folder with a fresh engine and player data; no
                // ActiveTournament title data is set, and both must reach the menu and save
                // without a logged exception.
                foreach (var device in new[] { DataPath, DataPath + "-second-device" })
                {
                    Engine.Reset();
                    Application.persistentDataPath = device;
                    ResetPlayerData();
                    ResetGame();
                    PlayerPrefs.SetInt("GdprState", (int)GdprState.Accepted);
                    ReturningPlayer();
                    StartGame();
                    Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 600));
                    GameData.GetGameData().Save();
                    Engine.Seconds(2);
                    Assert.Empty(Engine.Exceptions);
                }
            }
            finally
            {
                PlayFabStandIn.FilePath = null;
            }
        }

        [Fact]
        public void OfflineStartFinishesLoading_ServerBackSaves()
        {
            PlayerPrefs.SetInt("GdprState", (int)GdprState.Accepted);
            ReturningPlayer();
            // The server stays unreachable for the whole start, which must still reach the menu
            // within 900.
            PlayFabStandIn.Reachable = false;
            StartGame();
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 900));
            Assert.False(CloudSaver.Instance.IsConnectedToPlayfab);
            // Once reachable again, the saver must reconnect and load player data by itself within
            // 300, and a save afterwards logs no exception.
            PlayFabStandIn.Reachable = true;
            Assert.True(Engine.RunUntil(() => CloudSaver.Instance.IsConnectedToPlayfab && PlayerDataManager.IsDataLoaded, 300));
            GameData.GetGameData().Save();
            Engine.Seconds(2);
            Assert.Empty(Engine.Exceptions);
        }

        // Another player on the tournament leaderboard, with public tournament data that names it.
        static void Rival(string name, int points)
        {
            // Logging in as the rival makes the calls that follow act on that account, so the
            // player's own login has to be made again afterwards.
            PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = name, CreateAccount = true }, null, null);
            // The display name goes into public user data, compressed with
            // PlayerDataManager.CompressString.
            PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { "tournamentData", PlayerDataManager.CompressString("{\"displayName\":\"" + name + "\"}") } }, Permission = UserDataPermission.Public }, null, null);
            PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new List<StatisticUpdate> { new StatisticUpdate { StatisticName = "TournamentLeaderboard", Value = points } } }, null, null);
        }

        [Fact]
        public void ServerClockTimersAndRivals()
        {
            // Points are 60 − 10 × position in the alphabet: a 50, b 40, c 30, d 20, e 10.
            foreach (var rival in new[] { "a", "b", "c", "d", "e" }) Rival(rival, 60 - 10 * (rival[0] - 'a' + 1));
            PlayFabStandIn.SetTitleData("ActiveTournament", "{\"startDateTime\":\"" + DateTime.UtcNow.AddHours(-1).ToString(System.Globalization.CultureInfo.InvariantCulture) + "\",\"durationHours\":24,\"tournamentIndex\":1,\"leaderBoardIndex\":1,\"tournamentId\":8}");
            var login = new GameObject("PlayFabLogin").AddComponent<PlayFabLogin>();
            login.CurrentCloudSaverInitializer = Make<CloudSaverInitializer>();
            Assert.True(Engine.RunUntil(() => PlayerDataManager.IsDataLoaded, 300));
            // Server time must be within one minute of local UTC.
            Assert.InRange((PlayerDataManager.ServerTime - DateTime.UtcNow).TotalMinutes, -1, 1);
            Assert.True(PlayerDataManager.IsTournamentAvailable());
            PlayerDataManager.RemoveTournamentEnergyUser(0);
            PlayerDataManager.GetCurrentAccount().SetAmountCurrency(PeldaTia.Currency.BattlePass, 3);
            // BattlePass is set to 3 with the last energy update 65 minutes back; after 1.5
            // seconds it must read 5.
            PlayerDataManager.GetCurrentAccount().LastUpdateEnergy = DateTime.UtcNow.AddMinutes(-65);
            Engine.Seconds(1.5f);
            Assert.Equal(5, PlayerDataManager.GetCurrency(PeldaTia.Currency.BattlePass));

            // Two changes in one frame, with "a" dropping below "e" between them: the rivals are those around the player after the second.
            PlayerDataManager.SaveProgress();
            // "a" drops to 5, below e's 10.
            Rival("a", 5);
            // Logs back in as this device, since Rival left the rival's account logged in.
            PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier }, null, null);
            PlayerDataManager.SaveProgress();
            Engine.Frames(3);
            // The first four rivals by display name must be c, d, e, a.
            PlayerDataManager.GetCurrentTournamentEnemy(rivals => Assert.Equal(new[] { "c", "d", "e", "a" }, rivals.Select(r => r.TournamentUserModel.DisplayName).Take(4)));
        }

        [Fact]
        public void LeaderboardListsPlayersAndRenames()
        {
            // A hundred rivals with more glory fill the top list, so the player's own row comes from around the player.
            Directory.CreateDirectory(DataPath);
            // Accounts R0 to R99 each get 900 ArenaGloryLeaderboard points before Connect runs.
            File.WriteAllText(Path.Combine(DataPath, "playfab-standin.json"), "{\"Accounts\":[" + string.Join(",", Enumerable.Range(0, 100).Select(i => "{\"PlayFabId\":\"R" + i + "\",\"DisplayName\":\"Rival" + i + "\",\"Statistics\":{\"ArenaGloryLeaderboard\":900}}")) + "]}");
            Connect();
            Host.Scenes.Register();
            SceneManager.LoadScene((int)Scene.MainMenu);
            Engine.Frames(2);
            Click("MainMenuCanvas/Windows/MainWindow(Clone)/LeaderboardButton");
            Assert.True(Engine.RunUntil(() => GameObject.Find("MainMenuCanvas/Windows/Leaderboard(Clone)/List/Entry(Clone)") != null, 300));

            // "x" is refused and the error text turns red; "Spartacus" is accepted and becomes the
            // display name.
            Click("MainMenuCanvas/Windows/Leaderboard(Clone)/Rename1");
            var window = "MainMenuCanvas/Windows/Leaderboard(Clone)/RenamePanel/";
            GameObject.Find(window + "Input").GetComponent<InputField>().text = "x";
            Click(window + "Confirm");
            Engine.Frames(3);
            Assert.Equal(Color.red, GameObject.Find(window + "Error").GetComponent<Text>().color);
            GameObject.Find(window + "Input").GetComponent<InputField>().text = "Spartacus";
            Click(window + "Confirm");
            Engine.Frames(5);
            Assert.Equal("Spartacus", CloudSaver.DisplayName);
            // With 100 rivals ahead, the player's row is at place 101.
            Assert.Equal("101. Spartacus", GameObject.Find("MainMenuCanvas/Windows/Leaderboard(Clone)/PlayerItem/Name")?.GetComponent<Text>().text);
        }

        [Fact]
        public void MessagesDialogsAndReward()
        {
            bool? answer = null;
            bool ok = false;
            // A message shows its text; HideMessage(0.5f) has removed it by 0.6 seconds.
            MessagesManager.ShowMessage("hello");
            Assert.Equal("hello", GameObject.Find("MessagesManager(Clone)/PrimarySpot/Message/Content").GetComponent<Text>().text);
            MessagesManager.HideMessage(0.5f);
            Engine.Seconds(0.6f);
            Assert.Null(GameObject.Find("MessagesManager(Clone)/PrimarySpot/Message"));

            // The two-argument dialog has only a Close/Ok button with its localized label and no
            // Choose row.
            MessagesManager.ShowDialog("t", "c");
            Assert.Equal(XLocalization.Get("purchaseOkeyButton"), GameObject.Find("MessagesManager(Clone)/Dialog/Close/Ok/Text").GetComponent<Text>().text);
            Assert.Null(GameObject.Find("MessagesManager(Clone)/Dialog/Choose"));
            // Ok calls the callback and removes the dialog; in the choice dialog Cancel answers
            // false.
            MessagesManager.ShowDialog("t", "c", "ok", () => ok = true);
            Click("MessagesManager(Clone)/Dialog/Close/Ok");
            Assert.True(ok);
            Assert.Null(GameObject.Find("MessagesManager(Clone)/Dialog"));
            MessagesManager.ShowDialog("t", "c", "yes", "no", a => answer = a);
            Click("MessagesManager(Clone)/Dialog/Choose/Cancel");
            Assert.False(answer);

            // A reward with the ad flag freezes CurrentGoldShower and shows AdText; Check removes
            // it and unfreezes.
            MessagesManager.ShowReward(null, "100", true);
            Assert.True(CurrentGoldShower.Frozen);
            Assert.True(GameObject.Find("MessagesManager(Clone)/Reward/AdText").activeSelf);
            Click("MessagesManager(Clone)/Reward/Check");
            Assert.Null(GameObject.Find("MessagesManager(Clone)/Reward"));
            Assert.False(CurrentGoldShower.Frozen);
        }

        [Fact]
        public void RemindersAreHandedToTheDeviceOnPause()
        {
            NotifyController.SetNotificationStatic(NotificationType.adsInApp, 120);
            NotifyController.SetNotificationStatic(NotificationType.starterPackInApp, 60);
            // Cancelling removes the saved starter pack reminder at once.
            NotifyController.CancelNotificationStatic(NotificationType.starterPackInApp);
            Assert.Null(NotifyController.GetNotificationStatic(NotificationType.starterPackInApp));
            Engine.Step();
            var controller = GameObject.Find("NotificationController");
            // RequireReceiver makes SendMessage throw if nothing on NotificationController handles
            // OnApplicationFocus.
            controller.SendMessage("OnApplicationFocus", false, SendMessageOptions.RequireReceiver);
            controller.SendMessage("OnApplicationFocus", true, SendMessageOptions.RequireReceiver);
            // The list is cleared so only what the pause sends is counted: exactly one
            // notification, the ads reminder with its localized title.
            LocalNotification.Notifications.Clear();
            Engine.SendApplicationPause(true);
            var sent = LocalNotification.Notifications.Single();
            Assert.Equal((int)NotificationType.adsInApp, sent.Id);
            Assert.Equal(XLocalization.Get("notify@ads@title"), sent.Title);

            // Cancelled after the resume, the reminder saved at that pause does not come back on the next start.
            Engine.SendApplicationPause(false);
            controller.SendMessage("OnApplicationFocus", true, SendMessageOptions.RequireReceiver);
            NotifyController.CancelNotificationStatic(NotificationType.adsInApp);
            UnityEngine.Object.Destroy(controller);
            Engine.Step();
            Assert.Null(NotifyController.GetNotificationStatic(NotificationType.adsInApp));
        }

        [Fact]
        public void TipsShowAndLoadTimeIsTracked()
        {
            PlayerPrefs.SetInt("GdprState", (int)GdprState.Accepted);
            // A stored average of 12 must be replaced once this load is measured.
            PlayerPrefs.SetFloat("AverageAccurateLoadTime", 12f);
            ReturningPlayer();
            StartGame();
            Engine.Seconds(0.2f);
            // Shortly after start the tip text is one of the five loadingTip entries.
            Assert.Contains(GameObject.Find("LoaderCanvas/Tips/TipText").GetComponent<Text>().text, Enumerable.Range(1, 5).Select(i => XLocalization.Get("loadingTip_" + i)));
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 600));
            Engine.Step();
            Assert.NotEqual(12f, SceneLoadTimeTracker.Instance.AverageAccurateLoadTime);
            // An analytics event whose key starts with loadingScene1Is must have been sent.
            Assert.Contains(UnityEngine.Analytics.Analytics.SentEvents, e => e.Key.StartsWith("loadingScene1Is"));
        }
    }
}
