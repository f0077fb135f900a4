// The engine's part for the start: the root objects of the loader scene and of the main-menu scene, with the
// serialized references their components use, registered under their build indexes.
using System;
using GladiatorMainMenu;
using LoadTimeTracker;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Scenes
    {
        public static void Register()
        {
            SceneManager.Register((int)Scene.BattleAlfa, Scene.BattleAlfa.ToString(), BuildLoader);
            SceneManager.Register((int)Scene.MainMenu, Scene.MainMenu.ToString(), BuildMainMenu);
        }

        static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            var types = new Type[components.Length + 1];
            types[0] = typeof(RectTransform);
            components.CopyTo(types, 1);
            var go = new GameObject(name, types);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            var button = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            Ui("Text", button.transform, typeof(Text));
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        public static void BuildLoader()
        {
            var canvas = Ui("LoaderCanvas", null, typeof(Canvas));
            var bar = Ui("ProgressBar", canvas.transform, typeof(ProgressBar)).GetComponent<ProgressBar>();
            for (int i = 0; i < 10; i++)
                Ui("Segment" + i, bar.transform, typeof(Image)).GetComponent<Image>().sprite = new Sprite { name = i == 0 ? "on" : "off" };

            var tips = Ui("Tips", canvas.transform, typeof(TipsController.TipsController));
            Set(tips.GetComponent<TipsController.TipsController>(), "tipsAmount", 5);
            Ui("TipText", tips.transform, typeof(Text));
            new GameObject("LoadTimeTracker", typeof(SceneLoadTimeTracker));
            var saver = new GameObject("CloudSaver", typeof(CloudSaverInitializer), typeof(CloudSaverUpdater), typeof(CloudSaverTimeOutConnector));
            new GameObject("PlayFabLogin").AddComponent<PlayFabLogin>().CurrentCloudSaverInitializer = saver.GetComponent<CloudSaverInitializer>();

            var switcher = new GameObject("SceneSwitcher").AddComponent<SceneSwitcher>();
            switcher.LoadingProgress = bar;
            switcher.Saver = saver.GetComponent<CloudSaverInitializer>();

            var gdpr = Ui("Gdpr", canvas.transform, typeof(GdprDialog), typeof(GeoCountry));
            gdpr.GetComponent<GeoCountry>().enabled = false;
            var dialog = gdpr.GetComponent<GdprDialog>();
            dialog.Switcher = switcher;
            dialog.Dialog = Ui("GdprPanel", gdpr.transform);
            Button("Accept", dialog.Dialog.transform, dialog.Accept).onClick.AddListener(() => dialog.Dialog.SetActive(false));
            Button("PrivacyPolicy", dialog.Dialog.transform, dialog.OpenPrivacyPolicy);
            dialog.Dialog.SetActive(false);

        }

        public static void BuildMainMenu()
        {
            var canvas = Ui("MainMenuCanvas", null, typeof(Canvas));
            var header = Ui("Header", canvas.transform);
            var title = Ui("Title", header.transform, typeof(Text)).GetComponent<Text>();
            Ui("Gold", header.transform, typeof(Text), typeof(CurrentGoldShower));
            var back = Button("BackButton", header.transform);
            var menu = Button("MenuButton", header.transform);
            var settings = Button("SettingsButton", header.transform);
            var container = Ui("Windows", canvas.transform);

            var leaderboard = Engine.Prefab(BuildLeaderboardWindow);
            var arena = Engine.Prefab(BuildArenaWindow);
            var mainWindow = Engine.Prefab(() =>
            {
                var window = Ui("MainWindow", null, typeof(UiManageablePanel));
                Set(window.GetComponent<UiManageablePanel>(), "panelType", PeldaTia.UiManageablePanelType.MainMenu);
                var show = Button("LeaderboardButton", window.transform).gameObject.AddComponent<ShowMenuWindowBtn>();
                Set(show, "_windowPrefub", leaderboard.transform);
                Set(Button("ArenaButton", window.transform).gameObject.AddComponent<ShowMenuWindowBtn>(), "_windowPrefub", arena.transform);
                return window;
            });

            var manager = canvas.AddComponent<MainMenuManager>();
            Set(manager, "header", header.transform);
            Set(manager, "_defaultWindow", mainWindow.transform);
            Set(manager, "_containerForWindow", container.transform);
            Set(manager, "_backButton", back.gameObject);
            Set(manager, "_menuButton", menu.gameObject);
            Set(manager, "_settingButton", settings.gameObject);
            Set(manager, "_titleText", title);

            var checker = new GameObject("InAppsGoldChecker").AddComponent<InAppsGoldChecker>();
            Set(checker, "_forDaylyReward", new Sprite { name = "gold" });
            MainMenuManager.OnSwitchActiveWindow -= InitArenaCards;
            MainMenuManager.OnSwitchActiveWindow += InitArenaCards;
        }

        // The arena lobby hands each card its arena as the window opens.
        static void InitArenaCards()
        {
            var cards = MainMenuManager.Inst.ActiveWindow.GetComponentsInChildren<DeathmatchCard>();
            for (int i = 0; i < cards.Length; i++)
                cards[i].Init(DMAsset.Instance.ArenaConfigurations[i]);
        }

        static GameObject BuildArenaWindow()
        {
            var window = Ui("Arena", null, typeof(UiManageablePanel));
            Set(window.GetComponent<UiManageablePanel>(), "panelType", PeldaTia.UiManageablePanelType.Arena);
            for (int i = 0; i < DMAsset.Instance.ArenaConfigurations.Count; i++)
            {
                var card = Ui("Card" + i, window.transform, typeof(DeathmatchCard)).GetComponent<DeathmatchCard>();
                foreach (var text in new[] { "_arenaTitleText", "_gloryText", "_winGloryText", "_loseGloryText", "_betText", "_rewardText", "_hintText", "arenaEnergyChanceDropText" })
                    Set(card, text, Ui(text, card.transform, typeof(Text)).GetComponent<Text>());
                Set(card, "_startDmButton", Button("Start", card.transform));
                Set(card, "_buyButton", Button("Buy", card.transform));
                Set(card, "_arenaImage", Ui("Image", card.transform, typeof(Image)).GetComponent<Image>());
                Set(card, "_lockArenaImage", Ui("Lock", card.transform, typeof(Image)).GetComponent<Image>());
                var chains = Ui("Chains", card.transform);
                Ui("Chain", chains.transform, typeof(Image), typeof(Rigidbody2D));
                Set(card, "_lockAnimContainer", chains);
                Set(card, "line", Ui("Line", card.transform).transform);
                Set(card, "arenaEnergyDropPanel", Ui("EnergyDrop", card.transform).transform);
            }
            return window;
        }

        static GameObject BuildLeaderboardWindow()
        {
            var window = Ui("Leaderboard", null, typeof(UiManageablePanel));
            var listRoot = Ui("List", window.transform, typeof(BestScoreList));
            var list = listRoot.GetComponent<BestScoreList>();
            list.LoadingSpinner = Ui("Spinner", window.transform);
            list.LoginListItem = Ui("LoginItem", window.transform);
            list.BestScoreListItem = Engine.Prefab(() =>
            {
                var item = Ui("Entry", null, typeof(Image), typeof(BestScoreListItem)).GetComponent<BestScoreListItem>();
                Set(item, "_playerImage", Ui("Player", item.transform, typeof(Image)).GetComponent<Image>());
                Set(item, "_nickNameText", Ui("Name", item.transform, typeof(Text)).GetComponent<Text>());
                Set(item, "_statValueText", Ui("Value", item.transform, typeof(Text)).GetComponent<Text>());
                return item;
            });
            var player = Ui("PlayerItem", window.transform);
            Set(list, "_playerItem", player.transform);
            Set(list, "_playerNameText", Ui("Name", player.transform, typeof(Text)).GetComponent<Text>());
            Set(list, "_playerStatsText", Ui("Value", player.transform, typeof(Text)).GetComponent<Text>());
            var rename = Ui("RenamePanel", window.transform);
            Set(list, "renameRequestPanel", rename.transform);
            Set(list, "renameInputField", Ui("Input", rename.transform, typeof(InputField)).GetComponent<InputField>());
            Set(list, "renameRequestErrorText", Ui("Error", rename.transform, typeof(Text)).GetComponent<Text>());
            Set(list, "renameConfirmButton", Button("Confirm", rename.transform));
            Set(list, "renameCancelButton", Button("Cancel", rename.transform));
            Set(list, "renameRequestButton1", Button("Rename1", window.transform));
            Set(list, "renameRequestButton2", Button("Rename2", window.transform));
            return window;
        }

        // Sets a serialized field as the scene file does.
        public static void Set(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
