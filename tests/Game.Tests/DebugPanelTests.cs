/*
 * Builds a managable-objects debug panel entirely in code and drives it the way a user would.
 * Gold, glory, hero and time adapters are listed by two ManagableObject entries. A test opens the
 * main panel, clicks an object row to spawn its data rows, then types or toggles a value and
 * presses the row's update button. BuildPanel wires every prefab and container through Set.
 * OpenObject clicks a row and indexes the spawned rows by their property text, and Enter submits a
 * value. Results are checked through GameData after a reload, so values must have been saved. The
 * last test runs a console action and checks the notification queued when the application pauses.
 */
using System.Collections.Generic;
using System.Linq;
using LunarConsolePlugin;
using ManagableObjects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 38: the debug panel over the managable objects and their adapters, and the Lunar Console "Add Notify" action.
    public class DebugPanelTests : EngineTest
    {
        public DebugPanelTests()
        {
            // Drops any loaded GameData before the test body, so the values the panel writes are
            // later read back from a fresh load.
            GameData.Unload();
        }

        public override void Dispose()
        {
            // The toggle test switches this static slow-motion flag off. It is turned back on
            // before the base teardown so later tests start with it enabled.
            TPC_Controller.CameraShowingInterestingEvents.SlowMotionEnabled = true;
            base.Dispose();
        }

        /// <summary>
        /// Creates a named child that already has a RectTransform and returns component T. A
        /// RectTransform request fetches the existing one instead of adding it, since a GameObject
        /// holds only one transform.
        /// </summary>
        static T Child<T>(Transform parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent);
            return typeof(T) == typeof(RectTransform) ? go.GetComponent<T>() : go.AddComponent<T>();
        }

        /// <summary>
        /// The member is named by string and must match a member of the target adapter, e.g.
        /// "CurrentGold" on the gold adapter.
        /// </summary>
        static ManagableData Property(Component target, string name)
        {
            return new ManagableData { TargetComponent = target, FieldToUpdate = name, DataMode = ManagableData.ManagableDataMode.Property };
        }

        static ManagableDataUI BuildPanel()
        {
            return Engine.Build(() =>
            {
                var economy = new GameObject("Economy");
                var gold = economy.AddComponent<ManagableGoldAdapter>();
                var glory = economy.AddComponent<ManagableGloryAdapter>();
                var hero = economy.AddComponent<ManagableMainCharacterAdapter>();
                // One ManagableObject lists properties of three different adapters on the same
                // object. The tests look rows up by these three names.
                economy.AddComponent<ManagableObject>().ManagableDatas.AddRange(new[] { Property(gold, "CurrentGold"), Property(glory, "CurrentGlory"), Property(hero, "MaxHealth") });
                var time = new GameObject("Time");
                time.AddComponent<ManagableObject>().ManagableDatas.Add(Property(time.AddComponent<ManagableTimeControllerAdapter>(), "EnableSlowMotion"));
                Make<ManagableObjectsManager>();

                var prefabs = new GameObject("prefabs");
                // Everything under this inactive holder only serves as a template for the panel to
                // clone.
                prefabs.SetActive(false);
                var objectItem = Child<ManagableObjectUIItem>(prefabs.transform, "ObjectItem");
                Set(objectItem, "_gameObjectName", Child<Text>(objectItem.transform, "Name"));
                var dataItem = Child<ManagableDataUIItem>(prefabs.transform, "DataItem");
                // The three texts are created first and in this order. Code that reads
                // GetComponentsInChildren<Text>() by index relies on that: 0 is the component
                // name, 1 the property name and 2 the current value.
                foreach (var text in new[] { "_componentName", "_propertyName", "_currentValueText" })
                    Set(dataItem, text, Child<Text>(dataItem.transform, text));
                var update = Child<Button>(dataItem.transform, "Update");
                // The button's label text comes after the three texts, so it sits at index 3 and
                // does not shift the indexes above.
                Child<Text>(update.transform, "Label");
                Set(dataItem, "_updateButton", update);
                Set(dataItem, "_inputField", Child<InputField>(dataItem.transform, "Input"));
                Set(dataItem, "_toggle", Child<Toggle>(dataItem.transform, "Toggle"));

                var ui = new GameObject("DebugCanvas", typeof(RectTransform)).AddComponent<ManagableDataUI>();
                var panel = Child<RectTransform>(ui.transform, "Panel");
                // The main panel starts inactive; OpenMainPanel is expected to show it.
                panel.gameObject.SetActive(false);
                var window = Child<RectTransform>(ui.transform, "ObjectWindow");
                Set(ui, "_mainPanel", panel.gameObject);
                Set(ui, "_openButton", Child<Button>(ui.transform, "Open"));
                Set(ui, "_objectPrefab", objectItem);
                Set(ui, "_dataPrefab", dataItem);
                // The field name is written exactly as the field is spelled, because Set resolves
                // it by name.
                Set(ui, "_objectsConatainer", Child<RectTransform>(panel, "Objects"));
                Set(ui, "_datasContainer", Child<RectTransform>(window, "Datas"));
                Set(ui, "_managableObjectWindow", window);
                return ui;
            });
        }

        static Dictionary<string, ManagableDataUIItem> OpenObject(ManagableDataUI ui, string name)
        {
            // Single throws if no row or more than one row shows that name. The following step
            // gives the panel a frame to spawn the data rows.
            ui.GetComponentsInChildren<ManagableObjectUIItem>().Single(i => i.GetComponentInChildren<Text>().text == name).OnPointerClick(new PointerEventData(null));
            Engine.Step();
            // Rows are keyed by their second text, the property name. ToDictionary throws if two
            // rows share a property name.
            return ui.GetComponentsInChildren<ManagableDataUIItem>().ToDictionary(i => i.GetComponentsInChildren<Text>()[1].text);
        }

        static void Enter(ManagableDataUIItem item, string value)
        {
            // The update Button is the only Button in a data row, so
            // GetComponentInChildren<Button> reaches it.
            item.GetComponentInChildren<InputField>().text = value;
            item.GetComponentInChildren<Button>().onClick.Invoke();
        }

        [Fact]
        public void PanelListsManagableObjectsAndSetsGoldGloryAndStatsThroughTheAdapters()
        {
            // Gold is set before the panel exists, so the value row is expected to show "120".
            GameData.GetGameData().CurrentGold = 120;
            var ui = BuildPanel();
            Engine.Step();
            ui.OpenMainPanel();
            Engine.Step();
            Assert.Equal(new[] { "Economy", "Time" }, ui.GetComponentsInChildren<ManagableObjectUIItem>().Select(i => i.GetComponentInChildren<Text>().text).OrderBy(n => n));

            var items = OpenObject(ui, "Economy");
            // Index 2 is the current-value text, as laid out in BuildPanel.
            Assert.Equal("120", items["CurrentGold"].GetComponentsInChildren<Text>()[2].text);
            Enter(items["CurrentGold"], "5000");
            Enter(items["CurrentGlory"], "70");
            Enter(items["MaxHealth"], "150");
            Engine.Step();
            // After one frame the displayed value follows the new gold, 5000.
            Assert.Equal("5000", items["CurrentGold"].GetComponentsInChildren<Text>()[2].text);

            // Reloading shows that each adapter stored its value: gold 5000, arena glory 70 and
            // hero max health 150.
            GameData.Unload();
            var data = GameData.GetGameData();
            Assert.Equal((5000, 70, 150f), (data.CurrentGold, data.CurrentArenaGlory, data.MainCharacter.MaxHealth));
        }

        [Fact]
        public void BooleanPropertyIsSetFromTheToggleAndDataWindowCloses()
        {
            var ui = BuildPanel();
            Engine.Step();
            ui.OpenMainPanel();
            Engine.Step();
            var slowMotion = OpenObject(ui, "Time")["EnableSlowMotion"];
            // For a bool property the input field stays inactive. The true argument makes the
            // search include inactive children so the field can be found at all.
            Assert.False(slowMotion.GetComponentInChildren<InputField>(true).gameObject.activeSelf);

            slowMotion.GetComponentInChildren<Toggle>().isOn = false;
            // The toggle is read when update is pressed, which sets the static flag false.
            slowMotion.GetComponentInChildren<Button>().onClick.Invoke();
            Assert.False(TPC_Controller.CameraShowingInterestingEvents.SlowMotionEnabled);

            ui.CloseDataButton_OnClick();
            Engine.Step();
            // Counting inactive rows too shows that closing the window removed the rows instead of
            // hiding them.
            Assert.Empty(ui.GetComponentsInChildren<ManagableDataUIItem>(true));
        }

        [Fact]
        public void AddNotifyActionSchedulesTheAdsReminderForThePause()
        {
            // Clears earlier notifications so Single sees only the one this test queues.
            LocalNotification.Notifications.Clear();
            Make<AddAction>();
            Engine.Step();
            // One frame runs after AddAction is made, and the action is then expected to be found
            // by its name.
            Assert.True(LunarConsole.RunAction("Add Notify"));
            // The reminder is checked only after the application reports a pause.
            Engine.SendApplicationPause(true);

            var reminder = LocalNotification.Notifications.Single(n => n.Id == (int)NotificationType.adsInApp);
            // Any delay from 25 to 30 seconds passes.
            Assert.InRange(reminder.Delay.TotalSeconds, 25, 30);
            Assert.Equal(XLocalization.Get("notify@ads@title"), reminder.Title);
        }
    }
}
