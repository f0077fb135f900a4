using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // Job 45: the battle tutorial of the first launch, its attack and evade steps.
    public class TutorialTests : EngineTest
    {
        [Fact]
        public void Tutorial_AttackThenEvade_CompletesBothStepsAndGoesOnToTheMainMenu()
        {
            // With this seed, an enemy armed 1 m from the player killed it before the evade.
            Random.InitState(5);
            PlayerPrefs.SetInt("GdprState", (int)GdprState.Accepted);
            Host.Scenes.Register();
            SceneManager.LoadScene((int)Scene.TutorialArena);
            Engine.Step();
            var tutorial = Object.FindObjectOfType<TutorialInitializer>();

            Assert.True(Engine.RunUntil(() => tutorial.AttackButton.gameObject.activeSelf, 200));
            Assert.Equal(0.3f, Time.timeScale);
            Assert.NotNull(GameObject.Find("BattleCanvas/ButtonClickHint(Clone)"));
            // The player reads the hint for 5 s, as the host does, then attacks.
            Engine.Seconds(5f);
            tutorial.AttackButton.onClick.Invoke();
            Assert.False(tutorial.AttackButton.gameObject.activeSelf);
            Assert.Equal(1f, Time.timeScale);

            Assert.True(Engine.RunUntil(() => tutorial.MoveJoystick.activeSelf, 1000), string.Join("\n", Engine.Exceptions));
            Engine.Step();
            Assert.Equal(0.3f, Time.timeScale);
            var player = TPC_Controller.TPCStaticActionListner.TPCHuman.ObjTransform;
            Assert.True(player.GetComponent<AdapterRPGtoTPC.HumanAdapter>().HumanRpgObject.CurrentHealth > 0);
            var start = player.position;
            var joystick = tutorial.MoveJoystick.GetComponent<MobileSwipeJoystick>();
            joystick.OnPointerDown(new PointerEventData(null) { pressPosition = Vector2.zero });
            joystick.OnDrag(new PointerEventData(null) { position = new Vector2(-80, 0) });
            Engine.Step();
            Assert.False(tutorial.MoveJoystick.activeSelf);
            Assert.Null(GameObject.Find("BattleCanvas/JoystickSwipeHint(Clone)"));
            Engine.Seconds(1f);
            Assert.True(Mathf.Abs(Vector3.Dot(player.position - start, player.right)) > 0.5f);

            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 1000));
            Assert.Equal(1, GameData.GetGameData().TutorialProgress);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void Start_WithALongLoadTimeHistory_TheTutorialRunsToTheMainMenuWithoutExceptions()
        {
            // The tips of a 12 s load draw other random numbers, so the enemy stands elsewhere in its spawn area.
            PlayerPrefs.SetFloat("AverageAccurateLoadTime", 12f);
            Assert.Equal(0, Host.Program.Main(new[] { DataPath, "30" }));
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }
    }
}
