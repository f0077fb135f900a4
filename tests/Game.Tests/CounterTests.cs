/*
 * Drives the gold, glory, arena glory and version labels, the new-game gold grant and the FPS
 * canvas adapter through the test engine, then checks what the labels show after simulated time.
 * Each test starts with game data unloaded and the counters' static shown values reset by
 * reflection, so no test inherits what an earlier one displayed.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 37: the gold and glory counters, the new game's gold, the version label and the FPS canvas.
    public class CounterTests : EngineTest
    {
        /// <summary>
        /// The gold and glory counters keep their last shown value in static fields that every
        /// instance and every test share. Writing -1 and 0 into them and clearing the static Frozen
        /// flag gives each test the same starting point.
        /// </summary>
        public CounterTests()
        {
            GameData.Unload();
            typeof(CurrentGoldShower).GetField("_currentGold", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);
            typeof(CurrentGloryShower).GetField("_currentGlory", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
            CurrentGoldShower.Frozen = false;
        }

        /// <summary>
        /// Builds a Text object named after T and adds T to the same GameObject. The caller reads
        /// the returned Text to see what the component wrote.
        /// </summary>
        static Text Label<T>() where T : Component
        {
            var text = Make<Text>(typeof(T).Name);
            text.gameObject.AddComponent<T>();
            return text;
        }

        [Fact]
        public void CountersShowGameDataAndRollTowardItsChanges()
        {
            var data = GameData.GetGameData();
            data.CurrentGold = 1500;
            data.CurrentArenaGlory = 40;
            var gold = new[] { Label<CurrentGoldShower>(), Label<CurrentGoldShower>() };
            var glory = Label<CurrentGloryShower>();
            var arena = Make<CurrentArenaGloryShower>();
            Set(arena, "_currentArenaGloryCountText", Make<Text>());
            var version = Label<AppVersionShower>();
            // Three seconds lets every label settle on the values already in the data, so the
            // assertions can expect exact text. Gold is formatted with group separators through
            // {0:N0}, and glory as a plain number.
            Engine.Seconds(3);
            Assert.Equal(string.Format("{0:N0}", 1500), gold[1].text);
            Assert.Equal("40", glory.text);
            Assert.Equal("40", ((Text)typeof(CurrentArenaGloryShower).GetField("_currentArenaGloryCountText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(arena)).text);
            Assert.Equal("VERSION: " + Application.version, version.text);

            data.CurrentGold = 2500;
            data.CurrentArenaGlory = 55;
            // After a single step the first gold label must lie strictly between 1500 and 2500,
            // which shows it rolls toward the new total instead of jumping. NumberStyles.Number
            // lets int.Parse accept the group separators.
            Engine.Step();
            Assert.InRange(int.Parse(gold[0].text, System.Globalization.NumberStyles.Number), 1501, 2499);
            Engine.Seconds(3);
            Assert.Equal(new[] { string.Format("{0:N0}", 2500), string.Format("{0:N0}", 2500) }, new[] { gold[0].text, gold[1].text });
            Assert.Equal("55", glory.text);
        }

        [Fact]
        public void ANewGameIsGivenItsStartingGoldOnce()
        {
            // Starting gold is read before the component runs. After one step and a reload of the
            // data, the total is 110 higher and the component has removed itself.
            int gold = GameData.GetGameData().CurrentGold;
            Make<NewGameGold>();
            Engine.Step();
            GameData.Unload();
            Assert.Equal(gold + 110, GameData.GetGameData().CurrentGold);
            Assert.Null(Object.FindObjectOfType<NewGameGold>());

            // A second NewGameGold adds nothing, even though the data was reloaded above, so the
            // grant is recorded somewhere that lasts past the reload.
            Make<NewGameGold>();
            Engine.Step();
            Assert.Equal(gold + 110, GameData.GetGameData().CurrentGold);
        }

        [Fact]
        public void FrozenGoldCounterWaitsAndGoesOnWhenReleased()
        {
            GameData.GetGameData().CurrentGold = 100;
            var gold = Label<CurrentGoldShower>();
            // Frozen is static, so it holds every gold counter. The label stays at 100 for two
            // seconds although the data holds 300, then rolls on to 300 once released.
            CurrentGoldShower.Frozen = true;
            GameData.GetGameData().CurrentGold = 300;
            Engine.Seconds(2);
            Assert.Equal("100", gold.text);

            CurrentGoldShower.Frozen = false;
            Engine.Seconds(2);
            Assert.Equal("300", gold.text);
        }

        [Fact]
        public void FpsCanvasOpensOnceAndCloses()
        {
            var adapter = Make<ManagableFPSCanvasAdapter>();
            // Two ShowFPS calls still leave a single canvas, and HideFPS removes it by the next
            // step.
            adapter.ShowFPS();
            adapter.ShowFPS();
            Engine.Step();
            Assert.Single(Object.FindObjectsOfType<FPSCanvas>());

            adapter.HideFPS();
            Engine.Step();
            Assert.Empty(Object.FindObjectsOfType<FPSCanvas>());
        }
    }
}
