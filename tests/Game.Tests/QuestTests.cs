/*
 * Builds a quest system with two quests. One is a five-step quest counting arena glory; the other
 * is a one-step quest that needs story progress 3. A quest list with a button template and a
 * flashing menu button complete the menu. Tests change GameData counters, step a frame and read
 * the list's buttons by title text. A claim pays gold into GameData, which is expected to survive
 * an Unload. BuildMenu sets the fields system and list, which later helpers read, so it must run
 * first. One test clears the engine and player data in the middle to check that quest state comes
 * back from the saved account.
 */
using System.Linq;
using Game.Framework.Systems;
using PeldaTia;
using QuestSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 35: quests, the quest list and its claim buttons, the quest menu button flasher.
    public class QuestTests : EngineTest
    {
        QuestSystem.QuestSystem system;
        QuestList list;

        public QuestTests()
        {
            GameData.Unload();
            // Clears the quest singleton so the system built in BuildMenu is the one in use.
            QuestSystem.QuestSystem.Instance = null;
        }

        static QuestData Step(string id, float start, float finish, int gold)
        {
            // Title and Description hold keys; later lookups match the displayed title text
            // instead, e.g. "Glory of the arena".
            return new QuestData { Title = "quest@" + id + "@title", Description = "quest@" + id + "@description", StartProgress = start, FinishProgress = finish, Reward = new RewardItem { GoldAmount = gold } };
        }

        static Quest AddQuest(Transform parent, string id, QuestCounter counter, int requiredStory, params QuestData[] steps)
        {
            var quest = new GameObject(id).AddComponent<Quest>();
            quest.ID = id;
            quest.Data.AddRange(steps);
            // The counter and the required story progress are private serialized fields, so they
            // are set by name.
            Set(quest, "_counter", counter);
            Set(quest, "_requiredStoryProgress", requiredStory);
            quest.transform.SetParent(parent);
            return quest;
        }

        static QuestButton ButtonPrefab()
        {
            var prefabs = new GameObject("prefabs");
            prefabs.SetActive(false);
            var root = new GameObject("QuestButton", typeof(RectTransform), typeof(Image), typeof(Button));
            root.transform.SetParent(prefabs.transform);
            var button = root.AddComponent<QuestButton>();
            T Child<T>(string name) where T : Component
            {
                var go = new GameObject(name, typeof(RectTransform));
                go.transform.SetParent(root.transform);
                // A Transform request fetches the RectTransform already on the child instead of
                // adding a component.
                return typeof(T) == typeof(Transform) ? go.GetComponent<T>() : go.AddComponent<T>();
            }
            button.Icon = Child<Image>("Icon");
            button.Title = Child<Text>("Title");
            button.Description = Child<Text>("Description");
            button.ProgressText = Child<Text>("ProgressText");
            button.RewardButton = Child<Button>("RewardButton").gameObject;
            button.RewardBlock = Child<Transform>("RewardBlock").gameObject;
            button.RewardText = Child<Text>("RewardText");
            button.ProgressBar = Child<Image>("ProgressBar");
            button.CompletedIcon = Child<Transform>("CompletedIcon").gameObject;
            button.Stars = Enumerable.Range(0, 5).Select(i => Child<Image>("Star" + i)).ToArray();
            button.ActiveStar = Sprite.Create(null, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
            button.InactiveStar = Sprite.Create(null, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
            return button;
        }

        // The menu as the scene holds it: the quest system with its quests, the list and the flashing menu button.
        (Quest glory, Quest story, ButtonFlasher flasher) BuildMenu()
        {
            Quest glory = null, story = null;
            ButtonFlasher flasher = null;
            Engine.Build(() =>
            {
                system = new GameObject("QuestSystem").AddComponent<QuestSystem.QuestSystem>();
                // Steps run 0-10, 10-30, 30-60, 60-100 and 100-150 and pay 50, 100, 150, 200 and
                // 300 gold, 800 in all.
                glory = AddQuest(system.transform, "glory", QuestCounter.ArenaGlory, 0, Step("glory", 0, 10, 50), Step("glory", 10, 30, 100), Step("glory", 30, 60, 150), Step("glory", 60, 100, 200), Step("glory", 100, 150, 300));
                // The story quest requires progress 3 and has one step, 0 to 5, paying 70.
                story = AddQuest(system.transform, "story", QuestCounter.StoryProgress, 3, Step("story", 0, 5, 70));
                list = new GameObject("QuestList", typeof(RectTransform)).AddComponent<QuestList>();
                list.ButtonPrefab = ButtonPrefab();
                var menuButton = new GameObject("QuestsMenuButton", typeof(RectTransform), typeof(Mask));
                flasher = menuButton.AddComponent<ButtonFlasher>();
                Set(flasher, "_flashSpritePrefab", new GameObject("Flash", typeof(RectTransform)));
                menuButton.AddComponent<QuestMenuButtonFlasher>();
            });
            Engine.Step();
            return (glory, story, flasher);
        }

        QuestButton ButtonOf(string title)
        {
            return list.GetComponentsInChildren<QuestButton>().Single(b => b.Title.text == title);
        }

        [Fact]
        public void QuestActivatesProgressesCompletesAndPaysItsGoldOnClaim()
        {
            var (glory, story, _) = BuildMenu();
            // With no requirement the glory quest is running at once. The story quest waits, and
            // each quest has its own button.
            Assert.True(glory.Processing);
            Assert.True(story.NotStarted);
            Assert.Equal(2, list.transform.childCount);

            // Glory 12 passes the first step's finish of 10. The button is expected to show
            // "10/10", offer 50 gold and move to the top of the list.
            GameData.GetGameData().CurrentArenaGlory = 12;
            Engine.Step();
            var button = ButtonOf("Glory of the arena");
            Assert.Equal(list.transform.GetChild(0), button.transform);
            Assert.Equal("10/10", button.ProgressText.text);
            Assert.True(button.RewardButton.activeSelf);
            Assert.Equal("50", button.RewardText.text);

            button.ClaimReward();
            Engine.Step();
            // The gold is still 50 after Unload, so the claim was saved.
            Assert.Equal(50, GameData.GetGameData().CurrentGold);
            GameData.Unload();
            Assert.Equal(50, GameData.GetGameData().CurrentGold);
            button = ButtonOf("Glory of the arena");
            // The second step shows the full counter, 12 of 30, with its 100 reward, and one star
            // is lit.
            Assert.Equal("12/30", button.ProgressText.text);
            Assert.False(button.RewardButton.activeSelf);
            Assert.Equal("100", button.RewardText.text);
            Assert.Equal(new[] { true, false, false, false, false }, button.Stars.Select(star => star.sprite == button.ActiveStar));
        }

        [Fact]
        public void QuestOpensOnlyOnceItsConditionHoldsWhenThePoolIsRefilledByAClaim()
        {
            var (glory, story, _) = BuildMenu();
            // Progress 3 meets the story quest's requirement, yet it stays not started until the
            // claim below.
            GameData.GetGameData().CurrentProgress = 3;
            GameData.GetGameData().CurrentArenaGlory = 10;
            Engine.Step();
            Assert.True(story.NotStarted);

            ButtonOf("Glory of the arena").ClaimReward();
            Engine.Step();
            Assert.True(story.Processing);
            // Once opened, the story quest reads progress 3 of 5 at once.
            Assert.Equal(3, story.CurrentData.CurrentProgress);
            Assert.Equal("3/5", ButtonOf("The way of the gladiator").ProgressText.text);
        }

        [Fact]
        public void CounterJumpFinishesEveryStepAndTheQuestEndsCollectedWhenAllAreClaimed()
        {
            var (glory, _, _) = BuildMenu();
            int finished = 0;
            system.OnQuestFinished += quest => finished++;
            // Glory 500 passes every finish. All five steps complete, and the finished event fires
            // once for the whole quest.
            GameData.GetGameData().CurrentArenaGlory = 500;
            Engine.Step();
            Assert.True(glory.Completed);
            Assert.Equal(1, finished);
            Assert.All(glory.Data, d => Assert.True(d.Completed));

            // Five claims pay 50 + 100 + 150 + 200 + 300 = 800.
            for (int i = 0; i < 5; i++)
            {
                ButtonOf("Glory of the arena").ClaimReward();
                Engine.Step();
            }
            Assert.Equal(800, GameData.GetGameData().CurrentGold);
            Assert.True(glory.Collected);
            var button = ButtonOf("Glory of the arena");
            Assert.True(button.CompletedIcon.activeSelf);
            Assert.Equal("150/150", button.ProgressText.text);
            Assert.False(button.RewardBlock.activeSelf);
        }

        [Fact]
        public void QuestStateIsKeptInTheAccountAcrossRestarts()
        {
            var (glory, _, _) = BuildMenu();
            GameData.GetGameData().CurrentArenaGlory = 12;
            Engine.Step();
            ButtonOf("Glory of the arena").ClaimReward();

            // Imitates a restart: engine, player data, GameData and the quest singleton are
            // cleared before the menu is built again.
            Engine.Reset();
            ResetPlayerData();
            GameData.Unload();
            QuestSystem.QuestSystem.Instance = null;
            var (again, story, _) = BuildMenu();
            Assert.True(again.Data[0].Collected);
            // The rebuilt quest reads its state back: the first step collected and progress 12.
            Assert.Equal(12, again.CurrentData.CurrentProgress);
            Assert.True(story.NotStarted);
        }

        [Fact]
        public void MenuButtonFlashesWhenTheStoreClosesWithARewardWaiting()
        {
            var (_, _, flasher) = BuildMenu();
            Assert.Equal(0, flasher.transform.childCount);

            GameData.GetGameData().CurrentArenaGlory = 10;
            Engine.Step();
            // A waiting reward alone does not flash the button; the flash appears only after the
            // store reports that it has closed.
            Assert.Equal(0, flasher.transform.childCount);
            InAppsManager.OnEndManager();
            Engine.Step();
            var flash = flasher.transform.GetChild(0);
            float x = flash.position.x;
            Engine.Step();
            // The flash is expected to move between consecutive frames.
            Assert.NotEqual(x, flash.position.x);
        }
    }
}
