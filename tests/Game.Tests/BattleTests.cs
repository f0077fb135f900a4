/*
 * Battles are started through StaticBattleGenerator and run in their arena scenes, and each test
 * then checks what the game does with them: spawned Human objects, input and camera, battle UI
 * panels, rewards and the revive dialog. Fighter builds HumanCharacter data, Fight starts a battle
 * and waits for its arena scene, and Spawned maps that data back to the in-scene Human through its
 * transform. The constructor puts shared static state (booster multipliers, GDPR consent, scene
 * registration, a running tournament) into a known state before each test. Tests that start a
 * second battle give it a different SceneID, since Fight's wait would otherwise be met at once by
 * the arena already active.
 */
using System.Linq;
using AdapterRPGtoTPC;
using BattleGenerator;
using DZ_RPG_Engine;
using Game.Framework.Systems;
using GGBoosters;
using PeldaTia.Framework.Data.Models.Items;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Jobs 42-44: battles started in their arenas, spawning, fighting to the end, rewards, end panels, pause, revive.
    public class BattleTests : MenuTest
    {
        public BattleTests() : base(typeof(DMSettings), typeof(StaticBattleGenerator), typeof(ReviveCharacterDialog), typeof(GameEndController))
        {
            // The multipliers are static and outlive a test, so both go back to 1 here; a test
            // that wants a booster effect, such as the spawn test with BlockMultiplier 1.2, sets
            // it after this has run.
            BoostersControllerOnSingleBtl.AttackMultiplier = BoostersControllerOnSingleBtl.BlockMultiplier = 1f;
            // Consent is stored as already accepted; BootTests shows that without it the loader
            // can stop on the GDPR panel.
            PlayerPrefs.SetInt("GdprState", (int)GdprState.Accepted);
            Host.Scenes.Register();
            // The loader logs in; saving after that sends the tournament points, so a tournament is on.
            PlayerDataManager.GetServerTime = () => System.DateTime.UtcNow;
            // Sets the loaded flag directly instead of waiting for a data load.
            PlayerDataManager.IsDataLoaded = true;
            var tournament = JsonUtility.FromJson<AvailableTournamentModel>("{\"durationHours\":24,\"tournamentIndex\":1,\"leaderBoardIndex\":2,\"tournamentId\":8}");
            // With the start an hour back and durationHours 24 in the JSON, the tournament is
            // running with 23 hours left.
            tournament.StartDateTime = System.DateTime.UtcNow.AddHours(-1);
            PlayerDataManager.SetAvailableTournament(tournament);
        }

        /// <summary>
        /// Builds battle data for one fighter at the origin with the given health; player marks the
        /// one fighter the player controls. Every fighter starts with AILevelMask 0 and the same
        /// one-handed weapon from RPGObjectsAsset in its right hand; the battle royal test expects
        /// the battle itself to set the Attack bit on rivals.
        /// </summary>
        static HumanCharacter Fighter(float health, bool player = false)
        {
            var human = new HumanCharacter(Vector3.zero, Quaternion.identity, 1, health) { ControlledByPlayer = player, AILevelMask = 0 };
            human.ClosedOnHuman.TryCarryObject(CarringType.inRightHand, RPGObjectsAsset.Instance.GetWeapon(4, WeaponType.oneHand));
            return human;
        }

        // The battle is started as the lobbies start it and runs in the arena StaticBattleGenerator loads.
        static void Fight(BattleStartParams battle)
        {
            StaticBattleGenerator.Start(battle);
            // The assert fails unless the scene named "Arena" plus SceneID, for example Arena2 for
            // SceneID 2, becomes active within the limit of 600 given to RunUntil.
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Arena" + battle.SceneID, 600));
        }

        /// <summary>
        /// Lists every Human currently registered among InteractiveObjects; the tests count spawned
        /// fighters this way.
        /// </summary>
        static Human[] Fighters() { return InteractiveObject.GetAll().OfType<Human>().ToArray(); }
        /// <summary>
        /// Takes the transform RPGGOTransformsManager holds for the data and looks up the
        /// InteractiveObject on it; tests use ?. on the result while they wait for the spawn.
        /// </summary>
        static Human Spawned(HumanCharacter data) { return (Human)InteractiveObject.Get(RPGGOTransformsManager.GetTransform(data)); }
        /// <summary>
        /// Panels are instantiated under BattleCanvas, so their objects carry the "(Clone)" suffix
        /// Unity gives instances; GameObject.Find only sees active objects.
        /// </summary>
        static bool Shown(string panel) { return GameObject.Find("BattleCanvas/" + panel + "(Clone)") != null; }

        [Fact]
        public void AttackButton_StartsThePlayersAttackWithTheHeldWeapon()
        {
            var player = Fighter(100, true);
            Fight(new BattleSPDeathMatch(1, new BattleResultHandler(10, 0, 1, 0), new[] { player, Fighter(100) }));
            // Waits until the spawned player has an attack ready, then one more step checks that
            // no attack is running yet, so the one found after the click comes from the button.
            Assert.True(Engine.RunUntil(() => Spawned(player)?.Actions.Attacks.AnyAttack != null, 300));
            Engine.Step();
            Assert.DoesNotContain(Spawned(player).ActiveInteractions, i => i is AttackInteraction);

            GameObject.Find("BattleCanvas/AttackButton").GetComponent<Button>().onClick.Invoke();
            Engine.Step();
            Assert.Contains(Spawned(player).ActiveInteractions, i => i is AttackInteraction);
        }

        [Fact]
        public void CameraRig_FollowsTheSpawnedPlayerWithoutATargetSetByHand()
        {
            var player = Fighter(100, true);
            Fight(new BattleSPDeathMatch(1, new BattleResultHandler(10, 0, 1, 0), new[] { player, Fighter(100) }));
            // The rig is made without a Target; the test waits for it to find one by itself.
            var rig = Make<UnityStandardAssets.Cameras.AutoCamWithTargetGetter>();
            Assert.True(Engine.RunUntil(() => rig.Target != null, 300));
            Engine.Seconds(3f);
            // After 3 seconds the target must lie in the spawned player's transform hierarchy and
            // the rig must be within 0.1 units of it.
            Assert.True(rig.Target.IsChildOf(Spawned(player).ObjTransform));
            Assert.True(Vector3.Distance(rig.Target.position, rig.transform.position) < 0.1f);
        }

        [Fact]
        public void Dodge_AskedForAgainWhileDodging_StaysOneStep()
        {
            var player = Fighter(100, true);
            Fight(new BattleSPDeathMatch(1, new BattleResultHandler(10, 0, 1, 0), new[] { player, Fighter(100) }));
            Assert.True(Engine.RunUntil(() => Spawned(player)?.Actions.Moving.Move != null, 300));
            var start = Spawned(player).ObjTransform.position;
            // The second DodgeToBack comes 0.3 seconds into the first; a final distance of 1.9 to
            // 2.2 units from the start is one dodge, not two.
            Spawned(player).Actions.Moving.Move.DodgeToBack();
            Engine.Seconds(0.3f);
            Spawned(player).Actions.Moving.Move.DodgeToBack();
            Engine.Seconds(1f);
            Assert.InRange(Vector3.Distance(start, Spawned(player).ObjTransform.position), 1.9f, 2.2f);
        }

        [Fact]
        public void Drag_TurnsTheBattleCameraByTheSavedSensitivity()
        {
            // Sets the saved sensitivity, starts a fresh battle in the given arena, drags the
            // mouse 10 pixels right between two steps and returns the camera's yaw change.
            // DeltaAngle gives the signed shortest difference, so a turn from 355 to 5 degrees
            // counts as 10, not -350.
            float Turn(float sensitivity, int arena)
            {
                PlayerPrefs.SetFloat("_sensitivity", sensitivity);
                Fight(new BattleSPDeathMatch(arena, new BattleResultHandler(10, 0, 1, 0), new[] { Fighter(100, true), Fighter(100) }));
                var camera = GameObject.Find("BattleCamera").transform;
                Input.mousePosition = Vector3.zero;
                Input.Press(KeyCode.Mouse0);
                Engine.Step();
                float before = camera.eulerAngles.y;
                Input.mousePosition = new Vector3(10, 0, 0);
                Engine.Step();
                Input.Release(KeyCode.Mouse0);
                return Mathf.DeltaAngle(before, camera.eulerAngles.y);
            }
            // Sensitivity 1 must turn the camera 10 degrees for the 10-pixel drag and sensitivity
            // 2 twice that, both to 3 decimal places; each call uses its own arena so Fight waits
            // for a new scene.
            float once = Turn(1f, 1);
            Assert.Equal(10f, once, 3);
            Assert.Equal(2 * once, Turn(2f, 2), 3);
        }

        [Fact]
        public void SpawnSystems_EachSpawnsItsBattlesFightersInTheFrameLoop_BoughtBoostersOnThePlayer()
        {
            // The block booster is set before the battle so the spawned player is expected to
            // carry it.
            BoostersControllerOnSingleBtl.BlockMultiplier = 1.2f;
            var player = Fighter(100, true);
            Fight(new BattleSPDeathMatch(1, new BattleResultHandler(10, 0, 1, 0), new[] { player, Fighter(100), Fighter(100) }));
            // Right after the arena loads only one fighter exists; the other two deathmatch
            // fighters appear over later frames, within the limit of 1000.
            Assert.Single(Fighters());
            Assert.True(Engine.RunUntil(() => Fighters().Length == 3, 1000));
            Assert.Contains(Spawned(player).ActiveInteractions.OfType<BlockInteraction>(), b => b.ClothArmor != null && b.ClothArmor.BlockPower == 0.5f);
            // Enemies are the fighters not on the player's side: 3 in the deathmatch minus the
            // player gives 2.
            Assert.Equal(2, StaticBattleGenerator.CurrentEnemiesCount);

            var ally = Fighter(100);
            var enemies = new[] { Fighter(100), Fighter(100) };
            // The same player data is reused; the command match gets arena 2 so Fight waits for
            // that new scene.
            Fight(new BattleSPCommandMatchParams(2, new BattleResultHandler(10, 40, 1, 1), new[] { new[] { player, ally }, enemies }));
            Engine.Step();
            // Here all four fighters exist after a single step, and FractionMask is expected as 1
            // for the player's team and 2 for the enemies, the team's place in the array plus one.
            Assert.Equal(4, Fighters().Length);
            Assert.Equal(new[] { 1, 1, 2, 2 }, new[] { player, ally }.Concat(enemies).Select(h => h.FractionMask));
            Assert.Equal(2, StaticBattleGenerator.CurrentEnemiesCount);
            Engine.Seconds(3);
            // After 3 seconds the command match's Cage is expected above height 0, while in the
            // battle royal below it stays at 0.
            Assert.True(GameObject.Find("Cage").transform.position.y > 0);

            var rivals = new[] { Fighter(100), Fighter(100) };
            Fight(new BattleRoyalStartParams(4, new BattleRoyalResultHandler(0, 0, 1, 0, false), new[] { player }.Concat(rivals).ToArray()));
            Engine.Step();
            Assert.Equal(3, Fighters().Length);
            // Rivals come from Fighter with AILevelMask 0, so the Attack bit has to be set by the
            // battle royal.
            Assert.All(rivals, r => Assert.NotEqual(0, r.AILevelMask & (int)AILevel.Attack));
            // Five melee weapons are expected, two more than the three the fighters were given.
            Assert.Equal(5, InteractiveObject.GetAll().OfType<MeleeWeapon>().Count());
            Engine.Seconds(3);
            Assert.Equal(0, GameObject.Find("Cage").transform.position.y);
        }

        [Fact]
        public void StoryCommandMatch_AlliesWinIt_HandlerPaysAndTheVictoryPanelShows()
        {
            // Gold starts at 100 so the 40 paid by this handler shows as 140; the player's 1000
            // health against two enemies with 2 makes the allies' win the expected end.
            GameData.GetGameData().CurrentGold = 100;
            var team = new[] { Fighter(1000, true), Fighter(30), Fighter(30) };
            Fight(new BattleSPCommandMatchParams(1, new BattleResultHandler(10, 40, 1, 1), new[] { team, new[] { Fighter(2), Fighter(2) } }));

            Assert.True(Engine.RunUntil(() => StaticBattleGenerator.LastResult != null, 6000));
            Assert.True(StaticBattleGenerator.LastResult.IsPlayerAlive);
            Assert.Equal(140, GameData.GetGameData().CurrentGold);
            Assert.Equal(1, GameData.GetGameData().CurrentProgress);
            // Once won, the victory panel shows, the AttackButton is no longer found, and no
            // exception may have been logged during the battle.
            Assert.True(Engine.RunUntil(() => Shown("VictoryPanel"), 500));
            Assert.Null(GameObject.Find("BattleCanvas/AttackButton"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ArenaDeathmatch_PlayerKilled_LosesTheGloryPenaltyAndTheDefeatPanelShows()
        {
            // Glory 30 with a penalty of 4 leaves 26 after the loss, and the bet of 50 is expected
            // to be cleared to 0.
            GameData.GetGameData().CurrentArenaGlory = 30;
            DMSettings.CurrentGloryPenalty = 4;
            DMSettings.CurrentBet = 50;
            // The player, at 1 health against a fighter with 50, is expected to die.
            Fight(new BattleSPDeathMatch(1, new BattleResultHandler(50, 0, 1, 0), new[] { Fighter(1, true), Fighter(50) }));

            Assert.True(Engine.RunUntil(() => StaticBattleGenerator.LastResult != null, 6000));
            Assert.False(StaticBattleGenerator.LastResult.IsPlayerAlive);
            Assert.Equal(26, GameData.GetGameData().CurrentArenaGlory);
            Assert.Equal(0, DMSettings.CurrentBet);
            Assert.True(Engine.RunUntil(() => Shown("DefeatPanel"), 500));
        }

        [Fact]
        public void Pause_InAnArenaAsksBeforeLeaving_InAStoryBattleLeavesAtOnce()
        {
            Fight(new BattleSPDeathMatch(1, new BattleResultHandler(10, 0, 1, 0), new[] { Fighter(100, true), Fighter(100) }));
            // In the arena deathmatch ToMenu does not leave: it hides itself and the pause panel's
            // LeaveConfirm appears.
            GameObject.Find("BattleCanvas/PauseButton").GetComponent<Button>().onClick.Invoke();
            var toMenu = GameObject.Find("BattleCanvas/PausePanel(Clone)/ToMenu");
            // OnPointerUp is called directly with an event built without an EventSystem.
            toMenu.GetComponent<GamePauseMenuBtn>().OnPointerUp(new PointerEventData(null));
            Assert.False(toMenu.activeSelf);
            Assert.NotNull(GameObject.Find("BattleCanvas/PausePanel(Clone)/LeaveConfirm"));

            // In a story command match in arena 2 the same ToMenu press loads the MainMenu scene
            // without asking.
            Fight(new BattleSPCommandMatchParams(2, new BattleResultHandler(10, 40, 1, 1), new[] { new[] { Fighter(100, true) }, new[] { Fighter(100) } }));
            GameObject.Find("BattleCanvas/PauseButton").GetComponent<Button>().onClick.Invoke();
            GameObject.Find("BattleCanvas/PausePanel(Clone)/ToMenu").GetComponent<GamePauseMenuBtn>().OnPointerUp(new PointerEventData(null));
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 600));
        }

        /// <summary>
        /// Clicks a button found by child name under the revive dialog, such as ForGold, ForAd or
        /// Reject.
        /// </summary>
        static void Press(ReviveCharacterDialog dialog, string button) { dialog.transform.Find(button).GetComponent<Button>().onClick.Invoke(); }

        [Fact]
        public void LostStoryBattle_OffersTheReviveForGoldAndThenForAnAd()
        {
            // Nothing in the code sets the price or allows the ad; the story map would.
            ReviveCharacterDialog.GoldCost = 50;
            ReviveCharacterDialog.AdAvailible = true;
            // Gold 100 with a price of 50 lets the gold revive be paid once.
            GameData.GetGameData().CurrentGold = 100;
            var player = Fighter(1, true);
            Fight(new BattleSPCommandMatchParams(1, new BattleResultHandler(10, 40, 1, 1), new[] { new[] { player }, new[] { Fighter(50) } }));

            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<ReviveCharacterDialog>() != null, 6000));
            // One step after the dialog appears gives it a frame to fill its price text and button
            // states before they are read.
            Engine.Step();
            var dialog = Object.FindObjectOfType<ReviveCharacterDialog>();
            Assert.Equal("50", dialog.GoldCostText.text);
            Assert.True(dialog.ForAdsButton.gameObject.activeSelf);
            // Paying takes 50 of the 100 gold, doubles the price to 100 for the next revive and
            // restores the player data to full health.
            Press(dialog, "ForGold");
            Assert.Equal(50, GameData.GetGameData().CurrentGold);
            Assert.Equal(100, ReviveCharacterDialog.GoldCost);
            Assert.Equal(player.MaxHealth, player.CurrentHealth);
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<ReviveCharacterDialog>() == null, 100));
            // After the dialog closes, the revived body's renderer is expected to turn off within
            // a RunUntil limit of 50.
            var body = TPC_Controller.TPCStaticActionListner.TPCHuman.ObjTransform.Find("body").GetComponent<Renderer>();
            Assert.True(Engine.RunUntil(() => !body.enabled, 50));

            // The player dies again; the ad revive must heal fully, use up AdAvailible, and leave
            // LastResult null because the battle goes on.
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<ReviveCharacterDialog>() != null, 6000));
            Press(Object.FindObjectOfType<ReviveCharacterDialog>(), "ForAd");
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<ReviveCharacterDialog>() == null, 100));
            Assert.Equal(player.MaxHealth, player.CurrentHealth);
            Assert.False(ReviveCharacterDialog.AdAvailible);
            Assert.Null(StaticBattleGenerator.LastResult);
        }

        [Fact]
        public void ReviveRejected_LosesTheStoryBattle()
        {
            ReviveCharacterDialog.GoldCost = 50;
            Fight(new BattleSPCommandMatchParams(1, new BattleResultHandler(10, 40, 1, 1), new[] { new[] { Fighter(1, true) }, new[] { Fighter(50) } }));
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<ReviveCharacterDialog>() != null, 6000));
            Engine.Step();
            // This test does not set AdAvailible, and the ad button is expected hidden.
            Assert.False(Object.FindObjectOfType<ReviveCharacterDialog>().ForAdsButton.gameObject.activeSelf);

            // Rejecting ends the battle at once as a loss, so LastResult is read right after the
            // click; progress stays 0 and the defeat panel shows.
            Press(Object.FindObjectOfType<ReviveCharacterDialog>(), "Reject");
            Assert.False(StaticBattleGenerator.LastResult.IsPlayerAlive);
            Assert.Equal(0, GameData.GetGameData().CurrentProgress);
            Assert.True(Engine.RunUntil(() => Shown("DefeatPanel"), 500));
        }
    }
}
