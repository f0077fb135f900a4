/*
 * Exercises the player data layer: account save and reload, currencies and the gold event, ticket
 * caps and regeneration, tournament timing, bonuses and rival data, boosters, equip rules, story
 * and quest lookups, the profile database, localization and scene loading. Time-based checks read
 * server time through a static clock that the tests point at the static now field, so moving that
 * field forward stands in for waiting. Helpers such as ResetPlayerData, Make, Set and Engine
 * reload state from disk, create components, write private fields and step frames.
 */
using System;
using System.IO;
using System.Linq;
using Game.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PeldaTia.Framework.Data.Models.Items;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataLayerTests : EngineTest
    {
        /// <summary>
        /// Tests move this forward to simulate elapsed server time. Because it is static, an
        /// advance stays in place for any later read in the same process.
        /// </summary>
        static DateTime now = new DateTime(2026, 12, 18, 12, 0, 0);

        /// <summary>
        /// The lambda reads the now field on every call instead of copying its value, so later
        /// changes to now reach the manager. IsDataLoaded is set as well.
        /// </summary>
        static void StartServerClock()
        {
            PlayerDataManager.GetServerTime = () => now;
            PlayerDataManager.IsDataLoaded = true;
        }

        /// <summary>
        /// Builds a tournament with id 8 and the given duration from JSON, then sets its start to
        /// now minus startedHoursAgo. A negative value puts the start in the future, so -2 means it
        /// begins two hours from now.
        /// </summary>
        static AvailableTournamentModel Tournament(double startedHoursAgo, int hours)
        {
            var model = JsonUtility.FromJson<AvailableTournamentModel>("{\"durationHours\":" + hours + ",\"tournamentIndex\":1,\"leaderBoardIndex\":2,\"tournamentId\":8}");
            model.StartDateTime = now.AddHours(-startedHoursAgo);
            return model;
        }

        [Fact]
        public void AccountIsSavedCompressedAndLoadedBack()
        {
            var account = PlayerDataManager.GetCurrentAccount();
            // The default account already reports item 226 as purchased, and the equip test below
            // relies on that item.
            Assert.True(account.IsPurchasingItem(226));
            PlayerDataManager.AddCurrency(Currency.Gold, 250);
            PlayerDataManager.SaveProgress();

            // The save file contains the text JsonData, so the stored form wraps its payload under
            // that name. ResetPlayerData reloads from this file, and gold is still 250 afterwards.
            var file = Path.Combine(DataPath, "Account.bin");
            Assert.Contains("JsonData", File.ReadAllText(file));
            ResetPlayerData();
            Assert.Equal(250, PlayerDataManager.GetCurrency(Currency.Gold));

            // GetAccountSave captures the account before RemoveSave deletes the file. After the
            // reset gold is 0, and SetAccountModel both restores the 250 and writes the file
            // again.
            var save = PlayerDataManager.GetAccountSave();
            PlayerDataManager.RemoveSave();
            Assert.False(File.Exists(file));
            ResetPlayerData();
            Assert.Equal(0, PlayerDataManager.GetCurrency(Currency.Gold));
            PlayerDataManager.SetAccountModel(save);
            Assert.Equal(250, PlayerDataManager.GetCurrency(Currency.Gold));
            Assert.True(File.Exists(file));
        }

        [Fact]
        public void CurrenciesAddRemoveAndCheck()
        {
            // lastGold starts at -1, so the first assertion proves the event fired. The handler is
            // removed in finally because ChangeGold is a static event and the handler would
            // otherwise outlive the test.
            int lastGold = -1;
            Action<int> onGold = gold => lastGold = gold;
            PlayerDataManager.ChangeGold += onGold;
            try
            {
                PlayerDataManager.AddCurrency(Currency.Gold, 100);
                Assert.Equal(100, lastGold);
                // IsEnoughCurrency is inclusive: exactly 100 passes and 101 fails. After removing
                // 40, both the stored amount and the event report 60.
                Assert.True(PlayerDataManager.IsEnoughCurrency(Currency.Gold, 100));
                Assert.False(PlayerDataManager.IsEnoughCurrency(Currency.Gold, 101));
                PlayerDataManager.RemoveCurrency(Currency.Gold, 40);
                Assert.Equal(60, PlayerDataManager.GetCurrency(Currency.Gold));
                Assert.Equal(60, lastGold);
                // MedalRed was never added, so even 1 is not enough. Its currency profile still
                // reports its own type.
                Assert.False(PlayerDataManager.IsEnoughCurrency(Currency.MedalRed, 1));
                Assert.Equal(Currency.MedalRed, PlayerDataManager.GetCurrencyProfile(Currency.MedalRed).CurrencyModel.CurrencyType);
            }
            finally
            {
                PlayerDataManager.ChangeGold -= onGold;
            }
        }

        [Fact]
        public void TicketsAreCappedAndRegenerate()
        {
            StartServerClock();
            // Adding 15 tickets stops at MaxBattlePass, and removing 2 then leaves 8, so the cap
            // works out to 10. Below the cap a regeneration timer runs, with one second to thirty
            // minutes left.
            PlayerDataManager.AddTournamentEnergyUser(15);
            Assert.Equal(PlayerDataManager.MaxBattlePass, PlayerDataManager.GetCurrency(Currency.BattlePass));
            PlayerDataManager.RemoveTournamentEnergyUser(2);
            Assert.Equal(8, PlayerDataManager.GetCurrency(Currency.BattlePass));
            Assert.InRange(PlayerDataManager.TimeLeftTournamentEnergy(), 1, 30 * 60);

            // Advancing the clock 61 minutes and running CheckTimers restores both missing
            // tickets, so two regeneration periods fit in that span.
            now = now.AddMinutes(61);
            PlayerDataManager.CheckTimers();
            Assert.Equal(10, PlayerDataManager.GetCurrency(Currency.BattlePass));
        }

        [Fact]
        public void TournamentScheduleProgressAndBonuses()
        {
            StartServerClock();
            // The tournament started one hour ago and lasts 24, so about 23 hours remain. The
            // range allows for the seconds counted since the start.
            PlayerDataManager.SetAvailableTournament(Tournament(1, 24));
            Assert.True(PlayerDataManager.IsTournamentAvailable());
            Assert.InRange(PlayerDataManager.AvailableTournamentTimeLeft(), 22.9 * 3600, 23 * 3600);
            Assert.Equal(8, PlayerDataManager.GetProfileTournament().Id);

            // The user's progress is built for tournament id 8 from the JSON with character
            // profile 260. AddBonus raises CountTakeBonusPack from zero to 1.
            var progress = PlayerDataManager.GetCurrentTournamentUser();
            Assert.Equal(8, progress.TournamentId);
            Assert.Equal(260, progress.CharacterProfile.Id);
            PlayerDataManager.AddBonus();
            Assert.Equal(1, PlayerDataManager.GetCurrentTournamentUser().CountTakeBonusPack);

            // Three bonuses are asked for and all three ids differ, so a single call does not
            // repeat picks.
            var bonuses = PlayerDataManager.GenerateTournamentBonus(3);
            Assert.Equal(3, bonuses.Select(b => b.Id).Distinct().Count());
            // Asking for six gives back only five distinct ids. The call runs on a task with a
            // ten-second wait, so a call that does not return fails this test instead of blocking
            // the run.
            var all = System.Threading.Tasks.Task.Run(() => PlayerDataManager.GenerateTournamentBonus(6));
            Assert.True(all.Wait(10000), "asking for more bonuses than the tournament has never ends");
            Assert.Equal(5, all.Result.Select(b => b.Id).Distinct().Count());

            // A start two hours ahead makes the tournament unavailable, and
            // NextTournamentWillStartIn reports 7200 seconds, compared at zero decimal places.
            PlayerDataManager.SetAvailableTournament(Tournament(-2, 24));
            Assert.False(PlayerDataManager.IsTournamentAvailable());
            Assert.Equal(2 * 3600, PlayerDataManager.NextTournamentWillStartIn(), 0);
        }

        [Fact]
        public void ArenaFallsBackToTheTestArena()
        {
            // No arena has been chosen in this test, and the lookup falls back to profile 119.
            Assert.Equal(119, PlayerDataManager.GetProfileArena().Id);
        }

        [Fact]
        public void PublishedTournamentDataReadsBackForRivals()
        {
            StartServerClock();
            PlayerDataManager.SetAvailableTournament(Tournament(1, 24));
            // Points set on the current user's progress appear in the published string.
            // GetStringSave returns it compressed, and DecompressString gives back JSON that
            // JsonUtility reads as a rival's model.
            PlayerDataManager.GetCurrentTournamentUser().CountPoint = 42;

            var rival = JsonUtility.FromJson<TournamentUserModel>(PlayerDataManager.DecompressString(PlayerDataManager.GetStringSave()));
            Assert.Equal(42, rival.CountPoint);
            var profile = ScriptableObject.CreateInstance<TournamentUserProfile>();
            profile.TournamentUserModel = rival;
            // Once that model is wrapped in a profile and stored as the enemy list, the callback
            // of GetCurrentTournamentEnemy receives that very instance and not a copy.
            PlayerDataManager.SetEnemyTournamentUser(new System.Collections.Generic.List<TournamentUserProfile> { profile });
            PlayerDataManager.GetCurrentTournamentEnemy(list => Assert.Same(profile, list.Single()));
        }

        [Fact]
        public void BoostersExpireOnServerTime()
        {
            StartServerClock();
            var booster = EntityProfilesDb.GetProfile(30) as BoosterProfile;
            // Booster 30 adds one EnergyTournamentRestore property. Two hours of server time
            // later, RemoveExpiredBooster drops it, so its lifetime is at most two hours.
            PlayerDataManager.AddBooster(booster, RewardSource.Default);
            Assert.Single(PlayerDataManager.GetBoosterProperty(BoosterType.EnergyTournamentRestore));
            now = now.AddHours(2);
            PlayerDataManager.RemoveExpiredBooster();
            Assert.Empty(PlayerDataManager.GetBoosterProperty(BoosterType.EnergyTournamentRestore));
        }

        [Fact]
        public void EquippingFollowsTheSlotRules()
        {
            // Equipping 228 unequips 226, and equipping 229 afterwards unequips 228 and puts 226
            // back. The character ends with 226 as one-hand weapon and 229 as shield.
            var twoHand = EntityProfilesDb.GetProfile(228) as ItemProfileBase;
            var shield = EntityProfilesDb.GetProfile(229) as ItemProfileBase;
            PlayerDataManager.AddItemProfile(twoHand);
            PlayerDataManager.AddItemProfile(shield);
            PlayerDataManager.SetEquipSelectedCharacter(EntityProfilesDb.GetProfile(226) as ItemProfileBase);
            PlayerDataManager.SetEquipSelectedCharacter(twoHand);
            Assert.False(PlayerDataManager.IsEquipItem(EntityProfilesDb.GetProfile(226) as ItemProfileBase));

            PlayerDataManager.SetEquipSelectedCharacter(shield);
            Assert.False(PlayerDataManager.IsEquipItem(twoHand));
            Assert.True(PlayerDataManager.IsEquipItem(EntityProfilesDb.GetProfile(226) as ItemProfileBase));

            var character = PlayerDataManager.GetMainCharacterProfile();
            Assert.Equal(226, character.CharacterModel.OneHandWeaponId);
            Assert.Equal(229, character.CharacterModel.ShieldId);
        }

        [Fact]
        public void OldIdOfNoItemFindsAndAddsNothing()
        {
            // An unknown old id gives null, and adding by it leaves the purchased item count
            // unchanged.
            var owned = PlayerDataManager.GetCurrentAccount().PurchasedItems.Count;
            Assert.Null(PlayerDataManager.GetProfileByOldId("no-such-item"));
            PlayerDataManager.AddItemProfileByOldId("no-such-item");
            Assert.Equal(owned, PlayerDataManager.GetCurrentAccount().PurchasedItems.Count);
        }

        [Fact]
        public void StoryTutorialAndDailyQuests()
        {
            // These defaults resolve to story 63, league 70, daily quest setting 143 and day
            // reward 20, and the daily quest is either 95 or 96. Completing the first-fight
            // tutorial flips its flag.
            Assert.Equal(63, PlayerDataManager.GetMainStory().Id);
            Assert.False(PlayerDataManager.IsCompletedFirstFightTutorial());
            PlayerDataManager.SetCompeletedTutorialFirstFightTutorial();
            Assert.True(PlayerDataManager.IsCompletedFirstFightTutorial());
            Assert.Equal(70, PlayerDataManager.GetCurrentLeague().Id);
            // With leagues 70, 0, 71 and progress 6, the index is 2. GetLeagueProfileByProgress
            // gives null there, while GetPrevLeagueProfileByProgress gives 71, the id at that
            // index.
            var story = new StoryModel { StoryLeaguesIds = new System.Collections.Generic.List<int> { 70, 0, 71 } };
            Assert.Null(story.GetLeagueProfileByProgress(6));
            Assert.Equal(2, story.GetLeagueIndexByProgress(6));
            Assert.Equal(71, story.GetPrevLeagueProfileByProgress(6).Id);
            Assert.Equal(143, PlayerDataManager.GetDailyQuestSettingProfile().Id);
            Assert.Equal(20, PlayerDataManager.GetCurrentDayRewardProfile().Id);
            Assert.Contains(PlayerDataManager.GetDailyQuestProfile().Id, new[] { 95, 96 });
        }

        [Fact]
        public void CarryingSlotsFollowWhatTheObjectAllows()
        {
            // Cloth armor fits only on the body. Once a sword is in the right hand, a spear fits
            // only the left hand and a BothHand weapon fits nowhere.
            var human = new DZ_RPG_Engine.HumanCharacter(Vector3.zero, Quaternion.identity);
            var carried = human.ClosedOnHuman;
            Assert.Equal(new[] { DZ_RPG_Engine.CarringType.onBody }, carried.GetPosibleCarrings(new DZ_RPG_Engine.ClothArmor(Vector3.zero, Quaternion.identity)));
            carried.TryCarryObject(DZ_RPG_Engine.CarringType.RightHand, DZ_RPG_Engine.RPGObjectsAsset.Instance.GetWeapon(0, DZ_RPG_Engine.WeaponType.Sword));
            Assert.Equal(new[] { DZ_RPG_Engine.CarringType.inLeftHand }, carried.GetPosibleCarrings(DZ_RPG_Engine.RPGObjectsAsset.Instance.GetWeapon(1, DZ_RPG_Engine.WeaponType.Spear)));
            Assert.Empty(carried.GetPosibleCarrings(DZ_RPG_Engine.RPGObjectsAsset.Instance.GetWeapon(0, DZ_RPG_Engine.WeaponType.BothHand)));
        }

        [Fact]
        public void ProfileDatabaseLookups()
        {
            // Profiles are found by id or by name, and both lookups agree for 267. There are six
            // currency profiles, and an unknown id gives null.
            Assert.IsType<CharacterProfile>(EntityProfilesDb.GetProfile(2));
            Assert.Equal("ScrollForTournament", EntityProfilesDb.GetProfile(267).Name);
            Assert.Equal(267, EntityProfilesDb.GetProfile("ScrollForTournament").Id);
            Assert.Equal(6, EntityProfilesDb.GetAssetsCount<CurrencyProfile>());
            Assert.Null(EntityProfilesDb.GetProfile(99999));
        }

        [Fact]
        public void LocalizationByKeyAndCulture()
        {
            // Get returns the key itself when no entry exists.
            Assert.Equal("Cancel", XLocalization.Get("cancel"));
            Assert.Equal("no-such-key", XLocalization.Get("no-such-key"));

            // InitComponent creates the Localizations entries, and only index 1 is filled in,
            // which the En lookup then returns. Ru gives back the text Empty Ru text, and GetByKey
            // gives null for a missing key.
            var collection = new LocalizationCollection { Key = "hello" };
            collection.InitComponent();
            collection.Localizations[1].Second = "Hello";
            var controller = Make<LocalizationController>();
            controller.Localizations.Add(collection);
            Engine.Step();
            Assert.Equal("Hello", controller.GetByCulture("hello", Cultures.En));
            Assert.Equal("Empty Ru text", controller.GetByCulture("hello", Cultures.Ru));
            Assert.Null(controller.GetByKey("missing"));
        }
    
        [Fact]
        public void CoreComponentsRegisterAndLoadScenes()
        {
            // Each scene is registered by index and name with a factory for its root object, so a
            // load can be checked by finding that root.
            SceneManager.Register(1, "Arena", () => new GameObject("arena-root"));
            SceneManager.Register(2, "Hud", () => new GameObject("hud-root"));
            var prefab = new GameObject("player-prefab");
            var spawner = Make<PlayerSpawner>();
            Set(spawner, "playerPrefab", prefab);
            Set(spawner, "spawnPoint", new Vector3(1, 0, 2));
            var scener = Make<ScenesController>();
            // The bar is an Image named Loader inside a Loading object under the loader root, and
            // progress is set to Real. Engine.Build returns the component, and DontDestroyOnLoad
            // keeps it through the scene switch below.
            var loader = Engine.Build(() =>
            {
                var root = new GameObject("loader");
                var bar = new GameObject("Loader", typeof(Image));
                bar.transform.SetParent(new GameObject("Loading").transform);
                bar.transform.parent.SetParent(root.transform);
                Set(root.AddComponent<SceneLoader>(), "progressType", ProgressTypes.Real);
                return root.GetComponent<SceneLoader>();
            });
            UnityEngine.Object.DontDestroyOnLoad(loader);
            Engine.Step();

            // The spawned clone stands at the spawn point written into the spawner.
            // ScenesController loads Hud by name within five frames.
            spawner.InstantiatePlayerPrefab();
            Assert.Equal(new Vector3(1, 0, 2), GameObject.Find("player-prefab(Clone)").transform.position);
            scener.LoadScene("Hud");
            Engine.Frames(5);
            Assert.NotNull(GameObject.Find("hud-root"));

            // With real progress, the bar holds at 0.9 and the arena stays unloaded until Space is
            // pressed. After that the arena root exists, Arena is the active scene and the Hud
            // root is gone.
            loader.LoadScene(1);
            Engine.Seconds(1.2f);
            Assert.Equal(0.9f, loader.GetComponentInChildren<Image>().fillAmount);
            Assert.Null(GameObject.Find("arena-root"));
            Input.Press(KeyCode.Space);
            Engine.Frames(3);
            Assert.NotNull(GameObject.Find("arena-root"));
            Assert.Equal("Arena", SceneManager.GetActiveScene().name);
            Assert.Null(GameObject.Find("hud-root"));
        }
    }
}
