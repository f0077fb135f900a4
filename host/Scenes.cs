// The engine's part for the start: the root objects of the loader scene, the main-menu scene, the tutorial arena and
// the battle arenas, with the serialized references their components use, registered under their build indexes.
using System;
using System.Linq;
using BattleGenerator;
using BattleGenerator.Tutorial;
using DZ_RPG_Engine;
using DZTimeScale;
using GGBoosters;
using GladiatorMainMenu;
using LoadTimeTracker;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds every scene the start needs in code: each builder creates GameObjects with their
    /// components and then fills the components' serialized fields by name through Set, which uses
    /// reflection. Register maps build indexes to builder methods; a builder runs only when
    /// SceneManager loads that index, so Register must come before the first LoadScene. Ui, Button
    /// and Part are the shared helpers for making UI objects. Window prefabs are made by passing a
    /// builder to Engine.Prefab and handing the result to the components that open them. The menu's
    /// window tree is kept in the static mainWindow, so it is built only on the first main-menu
    /// load and reused after that.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            // Each of the three fixed scenes uses its enum value as the build index and its enum
            // name as the scene name. The loader builder is registered under BattleAlfa's index.
            SceneManager.Register((int)Scene.BattleAlfa, Scene.BattleAlfa.ToString(), BuildLoader);
            SceneManager.Register((int)Scene.MainMenu, Scene.MainMenu.ToString(), BuildMainMenu);
            SceneManager.Register((int)Scene.TutorialArena, Scene.TutorialArena.ToString(), BuildTutorialArena);
            // StaticBattleGenerator loads the arena of SceneID 1..4 (battle royale: 4) after the tutorial arena.
            for (int sceneID = 1; sceneID <= 4; sceneID++)
                SceneManager.Register((int)Scene.TutorialArena + sceneID, "Arena" + sceneID, BuildArena);
        }

        /// <summary>
        /// Creates a UI object whose first component is RectTransform, followed by the requested
        /// components in the order given, and optionally parents it.
        /// </summary>
        static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            // The array is one slot longer than the request so that RectTransform can go at index
            // 0 and the caller's types can be copied in from index 1.
            var types = new Type[components.Length + 1];
            types[0] = typeof(RectTransform);
            components.CopyTo(types, 1);
            var go = new GameObject(name, types);
            // Passing false for worldPositionStays keeps the local values as created instead of
            // adjusting them to keep the world pose. A null parent leaves the object at the scene
            // root, which is how prefab roots are made.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// Creates an object with an Image and a Button, plus a child "Text" label. The listener is
        /// added at runtime with AddListener, which is not persistent, unlike the UnityEventTools
        /// calls used for the params tab and the revive dialog.
        /// </summary>
        static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            var button = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            Ui("Text", button.transform, typeof(Text));
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// Builds the loader scene: a progress bar, tips, the load-time tracker, the cloud-save
        /// objects, the PlayFab login, the scene switcher and the GDPR dialog. They share
        /// references to each other.
        /// </summary>
        public static void BuildLoader()
        {
            var canvas = Ui("LoaderCanvas", null, typeof(Canvas));
            var bar = Ui("ProgressBar", canvas.transform, typeof(ProgressBar)).GetComponent<ProgressBar>();
            // There are ten segments. Only segment 0 gets a sprite named "on", and segments 1 to 9
            // get sprites named "off".
            for (int i = 0; i < 10; i++)
                Ui("Segment" + i, bar.transform, typeof(Image)).GetComponent<Image>().sprite = new Sprite { name = i == 0 ? "on" : "off" };

            var tips = Ui("Tips", canvas.transform, typeof(TipsController.TipsController));
            Set(tips.GetComponent<TipsController.TipsController>(), "tipsAmount", 5);
            Ui("TipText", tips.transform, typeof(Text));
            new GameObject("LoadTimeTracker", typeof(SceneLoadTimeTracker));
            var saver = new GameObject("CloudSaver", typeof(CloudSaverInitializer), typeof(CloudSaverUpdater), typeof(CloudSaverTimeOutConnector));
            // The login and the switcher (set below) both receive the same CloudSaverInitializer
            // instance from the CloudSaver object. They do not get separate copies.
            new GameObject("PlayFabLogin").AddComponent<PlayFabLogin>().CurrentCloudSaverInitializer = saver.GetComponent<CloudSaverInitializer>();

            var switcher = new GameObject("SceneSwitcher").AddComponent<SceneSwitcher>();
            switcher.LoadingProgress = bar;
            switcher.Saver = saver.GetComponent<CloudSaverInitializer>();

            var gdpr = Ui("Gdpr", canvas.transform, typeof(GdprDialog), typeof(GeoCountry));
            // GeoCountry is disabled on this object, and its service URL is pointed at
            // GeoLookupStandIn.Url. Whatever enables it later therefore finds the URL already set.
            gdpr.GetComponent<GeoCountry>().enabled = false;
            Set(gdpr.GetComponent<GeoCountry>(), "_geoServiceUrl", GeoLookupStandIn.Url);
            var dialog = gdpr.GetComponent<GdprDialog>();
            dialog.Switcher = switcher;
            dialog.Dialog = Ui("GdprPanel", gdpr.transform);
            // The Accept button gets two listeners that run in the order they were added: first
            // dialog.Accept, then the panel is hidden. Program finds this button by the path
            // "LoaderCanvas/Gdpr/GdprPanel/Accept", so renaming any object on that path stops the
            // host from pressing it.
            Button("Accept", dialog.Dialog.transform, dialog.Accept).onClick.AddListener(() => dialog.Dialog.SetActive(false));
            Button("PrivacyPolicy", dialog.Dialog.transform, dialog.OpenPrivacyPolicy);
            // The panel starts hidden. GameObject.Find returns only active objects, so the host
            // sees the Accept button only after something shows the panel.
            dialog.Dialog.SetActive(false);

        }

        /// <summary>
        /// Builds the main-menu scene: the header with the back, menu and settings buttons, the
        /// window container, the gold checker, the EventSystem, the menu camera with its six focus
        /// points, and the character objects.
        /// </summary>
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

            var manager = canvas.AddComponent<MainMenuManager>();
            Set(manager, "header", header.transform);
            // The ??= builds the window tree only when mainWindow is still null. Every later load
            // of the main menu gets the same default window.
            Set(manager, "_defaultWindow", (mainWindow ??= BuildMenuWindows()).transform);
            Set(manager, "_containerForWindow", container.transform);
            Set(manager, "_backButton", back.gameObject);
            Set(manager, "_menuButton", menu.gameObject);
            Set(manager, "_settingButton", settings.gameObject);
            Set(manager, "_titleText", title);

            var checker = new GameObject("InAppsGoldChecker").AddComponent<InAppsGoldChecker>();
            // The sprite assigned to "_forDaylyReward" is named "gold".
            Set(checker, "_forDaylyReward", new Sprite { name = "gold" });

            new GameObject("EventSystem", typeof(EventSystem));
            var camera = new GameObject("MenuCamera", typeof(Camera), typeof(ArmoryMenuCameraController)).GetComponent<ArmoryMenuCameraController>();
            var points = new GameObject("CameraPoints").transform;
            // Each of the six names is used twice: as the name of a child of CameraPoints, and as
            // the name of the camera controller field that receives that child's transform.
            foreach (var point in new[] { "_startPoint", "_armorPoint", "_oneHandWeaponPoint", "_twoHandWeaponPoint", "_shieldPoint", "_charStatPoint" })
            {
                var t = new GameObject(point).transform;
                t.SetParent(points);
                // A misspelled name here makes Set throw MissingFieldException, and building the
                // scene stops at that point.
                Set(camera, point, t);
            }
            new GameObject("MenuCharacterPoint", typeof(MainCharacterSpawner));
            new GameObject("NewGameGold", typeof(NewGameGold));
            new GameObject("MenuCharacterRotater", typeof(MainCharacterRotater));
        }

        // The main menu's window prefabs: assets, built once and shared by every load of the scene.
        static GameObject mainWindow;
        /// <summary>
        /// Build order matters here. The store asset is loaded first because the arena and armory
        /// windows take it, and the arena window must exist before the battle-royale window, which
        /// takes both.
        /// </summary>
        static GameObject BuildMenuWindows()
        {
            var leaderboard = Engine.Prefab(BuildLeaderboardWindow);
            var store = Resources.Load<GameObject>("InApps/CanvasInApps");
            var arena = Engine.Prefab(() => BuildArenaWindow(store.transform));
            var armory = Engine.Prefab(() => BuildArmoryWindow(store.transform));
            var royale = Engine.Prefab(() => BuildBattleRoyaleWindow(arena.transform, store.transform));
            return Engine.Prefab(() =>
            {
                // The main window carries a UiManageablePanel with the MainMenu panel type and a
                // SetCameraMenuMode component. The leaderboard, arena, armory and tournament
                // buttons sit under it.
                var window = Ui("MainWindow", null, typeof(UiManageablePanel), typeof(SetCameraMenuMode));
                Set(window.GetComponent<UiManageablePanel>(), "panelType", PeldaTia.UiManageablePanelType.MainMenu);
                var show = Button("LeaderboardButton", window.transform).gameObject.AddComponent<ShowMenuWindowBtn>();
                Set(show, "_windowPrefub", leaderboard.transform);
                Set(Button("ArenaButton", window.transform).gameObject.AddComponent<ShowMenuWindowBtn>(), "_windowPrefub", arena.transform);
                var armoryButton = Button("ArmoryButton", window.transform).gameObject;
                Set(armoryButton.AddComponent<ShowMenuWindowBtn>(), "_windowPrefub", armory.transform);
                // The Mask and the ButtonFlasher are added to the armory button's own object, and
                // the flasher's sprite is a separate Image prefab.
                var flasher = armoryButton.AddComponent<Mask>().gameObject.AddComponent<ButtonFlasher>();
                Set(flasher, "_flashSpritePrefab", Engine.Prefab(() => Ui("Flash", null, typeof(Image))));
                flasher.gameObject.AddComponent<StoreFlashActivator>();
                // With neither mode open the button goes to the main window, where the story is.
                var tournament = Button("TournamentButton", window.transform).gameObject.AddComponent<LockModeButtonToBattleRoyale>();
                // The tournament button's primary window is the battle-royale lobby, and its
                // fallback window is the arena list.
                Set(tournament, "primaryWindowPrefab", royale.transform);
                Set(tournament, "noTournamentWindowPrefab", arena.transform);
                // The image that is locked or unlocked is the button's own Image, which Button
                // created, so no extra object is needed.
                Set(tournament, "imageToLock", tournament.GetComponent<Image>());
                Set(tournament, "lockSprite", new Sprite { name = "lock" });
                Set(tournament, "unlockSprite", new Sprite { name = "tournament" });
                return window;
            });
        }

        /// <summary>
        /// Creates one DeathmatchCard for each entry in DMAsset.Instance.ArenaConfigurations. If
        /// there are no configurations, the window is returned with no cards.
        /// </summary>
        static GameObject BuildArenaWindow(Transform store)
        {
            var window = Ui("Arena", null, typeof(UiManageablePanel), typeof(DeathmatchCardsInitializer));
            Set(window.GetComponent<UiManageablePanel>(), "panelType", PeldaTia.UiManageablePanelType.Arena);
            for (int i = 0; i < DMAsset.Instance.ArenaConfigurations.Count; i++)
            {
                var card = Ui("Card" + i, window.transform, typeof(DeathmatchCard)).GetComponent<DeathmatchCard>();
                // Each of the eight text fields gets its own child Text object, named after the
                // field.
                foreach (var text in new[] { "_arenaTitleText", "_gloryText", "_winGloryText", "_loseGloryText", "_betText", "_rewardText", "_hintText", "arenaEnergyChanceDropText" })
                    Set(card, text, Ui(text, card.transform, typeof(Text)).GetComponent<Text>());
                Set(card, "_startDmButton", Button("Start", card.transform));
                // The Buy button opens the store prefab with ShowDeficit set, and the same button
                // is stored in the card's _buyButton.
                var buy = Button("Buy", card.transform).gameObject.AddComponent<OpenInAppsPanelButton>();
                buy.Prefub = store;
                buy.ShowDeficit = true;
                Set(card, "_buyButton", buy.GetComponent<Button>());
                Set(card, "_arenaImage", Ui("Image", card.transform, typeof(Image)).GetComponent<Image>());
                Set(card, "_lockArenaImage", Ui("Lock", card.transform, typeof(Image)).GetComponent<Image>());
                var chains = Ui("Chains", card.transform);
                // The lock animation container holds a single chain, an Image with a Rigidbody2D.
                Ui("Chain", chains.transform, typeof(Image), typeof(Rigidbody2D));
                Set(card, "_lockAnimContainer", chains);
                Set(card, "line", Ui("Line", card.transform).transform);
                Set(card, "arenaEnergyDropPanel", Ui("EnergyDrop", card.transform).transform);
            }
            return window;
        }

        // The tournament lobby: the player's stats with the bonuses, tickets with their timer, points, the time left,
        // the bonus cards and the panel that sells a ticket when none is left.
        static GameObject BuildBattleRoyaleWindow(Transform arena, Transform store)
        {
            // Set searches base types as well, so "panelType" is found even if it is declared in a
            // base class of BattleRoyaleWindow.
            var window = Ui("BattleRoyale", null, typeof(BattleRoyaleWindow)).GetComponent<BattleRoyaleWindow>();
            Set(window, "panelType", PeldaTia.UiManageablePanelType.BattlePanel);
            Set(window, "moreTicketsButton", Button("MoreTickets", window.transform));
            Set(window, "toBattleButton", Button("ToBattle", window.transform));
            Set(window, "arenaIcon", Part<Image>("ArenaIcon", window.transform));
            // Six Text fields, each filled by a child object named after its field.
            foreach (var text in new[] { "strengthText", "healthText", "enduranceText", "defenceText", "descriptionText", "bonusDounCountText" })
                Set(window, text, Part<Text>(text, window.transform));
            Set(window, "bigBlackLoaderPanel", Ui("Loader", window.transform).transform);
            Ui("TicketsCount", window.transform, typeof(Text), typeof(TicketsCountText));
            Ui("TicketTimer", window.transform, typeof(Text), typeof(TicketTimerText));
            Ui("TicketSlider", window.transform, typeof(Image), typeof(TicketSlider));
            Ui("TournamentPoints", window.transform, typeof(Text), typeof(TournamentPointText));
            Ui("TournamentTimer", window.transform, typeof(Text), typeof(DurationTournamentTimerText));
            // The bonus window is made once per lobby build and opened through ShowBonusWindow.
            var bonuses = Engine.Prefab(BuildBonusWindow);
            Set(Button("ShowBonuses", window.transform).gameObject.AddComponent<ShowBonusWindow>(), "_windowPrefub", bonuses.transform);
            // The bonus-choice panel prefab receives the store transform for its gold-deficit
            // panel.
            Set(window, "chooseBonusPanelPrefab", Engine.Prefab(() => BuildBonusPanel(store)).transform);

            var tickets = Part<NotEnoughTicketsPanel>("NotEnoughTickets", window.transform);
            // The ticket cost of 500 is stored on the panel, and ticketCostTexts is an array with
            // one Text in it.
            Set(tickets, "ticketCost", 500);
            Set(tickets, "ticketCostTexts", new[] { Part<Text>("Cost", tickets.transform) });
            Set(tickets, "buyGoldButton", Button("BuyGold", tickets.transform));
            Set(tickets, "buyTicketButton", Button("BuyTicket", tickets.transform));
            // The two to-arena buttons are both wired the same way. Each opens the arena window
            // through ShowMenuWindowBtn and is stored in the panel field with the same name.
            foreach (var toArena in new[] { "toArenaButton", "toArenaSupportButton" })
            {
                var button = Button(toArena, tickets.transform);
                Set(button.gameObject.AddComponent<ShowMenuWindowBtn>(), "_windowPrefub", arena);
                Set(tickets, toArena, button);
            }
            // Only the next-ticket timer is listed in hideOnFullEnergy.
            Set(tickets, "hideOnFullEnergy", new[] { (RectTransform)Ui("NextTicket", tickets.transform, typeof(Text), typeof(TicketTimerText)).transform });
            Set(tickets, "prefabDeficitGold", store);
            // The panel starts inactive and is held by the lobby's moreTicketsPanel field.
            tickets.gameObject.SetActive(false);
            Set(window, "moreTicketsPanel", tickets.transform);
            return window.gameObject;
        }

        // A pack of three cards to pick from; the second and third picks cost gold.
        static GameObject BuildBonusPanel(Transform store)
        {
            // The selection frame is a separate Image prefab, and the store is used as the
            // gold-deficit panel.
            var panel = Ui("ChooseBonus", null, typeof(BonusPanel)).GetComponent<BonusPanel>();
            Set(panel, "selectionFramePrefab", Engine.Prefab(() => Ui("SelectionFrame", null, typeof(Image))).transform);
            Set(panel, "dificitGoldPanelPrefab", store);
            var cards = new System.Collections.Generic.List<BonusElementView>();
            for (int i = 0; i < 3; i++)
            {
                cards.Add(BonusCard("Card" + i, panel.transform));
                // The cards are laid out at x = 300·(i−1): i=0 gives −300, i=1 gives 0 and i=2
                // gives 300, so the middle card is at 0.
                cards[i].transform.position = new Vector3(300 * (i - 1), 0, 0);
            }
            Set(panel, "bonusElements", cards);
            Set(panel, "backButton", Button("Back", panel.transform));
            Set(panel, "takeBonusButton", Button("Take", panel.transform));
            // The two gold-price panels are stored in the order Price4000, then Price2000.
            Set(panel, "bonusGoldPanels", new[] { "Price4000", "Price2000" }.Select(p => (RectTransform)Ui(p, panel.transform).transform).ToArray());
            return panel.gameObject;
        }

        /// <summary>
        /// Makes a bonus card view. Its own Image becomes bonusCardImage, and the self and enemy
        /// colours and sprites are fixed here. The same method also builds the bonus window's
        /// element prefab, where the parent is null.
        /// </summary>
        static BonusElementView BonusCard(string name, Transform parent)
        {
            var card = Ui(name, parent, typeof(Image), typeof(BonusElementView)).GetComponent<BonusElementView>();
            Set(card, "bonusCardImage", card.GetComponent<Image>());
            Set(card, "bonusCardText", Part<Text>("Description", card.transform));
            Set(card, "selectButton", Button("Select", card.transform));
            Set(card, "selfBonusColor", Color.green);
            Set(card, "enemyBonusColor", Color.red);
            Set(card, "amountBackImage", Part<Image>("AmountBack", card.transform));
            Set(card, "amountText", Part<Text>("Amount", card.transform));
            Set(card, "selfBonusAmountBack", new Sprite { name = "self" });
            Set(card, "enemyBonusAmountBack", new Sprite { name = "enemy" });
            return card;
        }

        // The bonuses taken: a card each under buffs or debuffs, and a summary label per stat and target.
        static GameObject BuildBonusWindow()
        {
            var window = Ui("Bonuses", null, typeof(BonusWindow)).GetComponent<BonusWindow>();
            // The element prefab is a root card with no parent, made by BonusCard.
            Set(window, "bonusElementPrefab", Engine.Prefab(() => BonusCard("BonusCard", null)));
            Set(window, "buffBonusesContainer", Ui("Buffs", window.transform).transform);
            Set(window, "debuffBonusesContainer", Ui("Debuffs", window.transform).transform);
            var views = new System.Collections.Generic.List<BonusStatChangeView>();
            // The two targets times the four stats give eight views, Me first, with names built by
            // string concatenation. For example, Enemy and Defense produce "EnemyDefense".
            foreach (var target in new[] { PeldaTia.TargetType.Me, PeldaTia.TargetType.Enemy })
                foreach (var stat in new[] { PeldaTia.StatType.Strength, PeldaTia.StatType.Health, PeldaTia.StatType.Defense, PeldaTia.StatType.Endurance })
                {
                    // Each view's child Text is named "Amount", so the eight views have children
                    // with the same name, told apart only by their parent.
                    var view = Part<BonusStatChangeView>(target + "" + stat, window.transform);
                    Set(view, "statType", stat);
                    Set(view, "targetType", target);
                    Set(view, "amountText", Part<Text>("Amount", view.transform));
                    views.Add(view);
                }
            Set(window, "bonusStatChangeViews", views);
            return window.gameObject;
        }

        /// <summary>
        /// Shorthand for Ui with a single component, returning that component.
        /// </summary>
        static T Part<T>(string name, Transform parent) where T : Component
        {
            return Ui(name, parent, typeof(T)).GetComponent<T>();
        }

        // The armory: shop and inventory tabs, tournament currency, stat upgrades, and the bars of the menu character's parameters.
        static GameObject BuildArmoryWindow(Transform store)
        {
            // Creates one parameter bar for every value of CharParamTypes, named after the value,
            // with "Saved" and "Current" child images.
            var window = Ui("Armory", null, typeof(UiManageablePanel), typeof(MainCharacteraramsDelta));
            foreach (ShowerCharParamDelta.CharParamTypes type in Enum.GetValues(typeof(ShowerCharParamDelta.CharParamTypes)))
            {
                var bar = Part<ShowerCharParamDelta>(type.ToString(), window.transform);
                Set(bar, "_paramType", type);
                Set(bar, "_saved", Part<Image>("Saved", bar.transform));
                Set(bar, "_current", Part<Image>("Current", bar.transform));
            }
            // The items tab prefab is built once and reused below for several tabs.
            var items = Engine.Prefab(() => BuildItemsTab(store));
            var tabs = Part<ShopV2TabPanel>("Tabs", window.transform);
            Set(tabs, "_windowPanel", Ui("TabWindow", window.transform).transform);
            // The array has six entries. Indexes 0, 2, 3 and 4 are the same items prefab, index 1
            // is the currency tab and index 5 is the params tab.
            Set(tabs, "_windowsPrefubs", new[] { items, Engine.Prefab(() => BuildCurrencyTab(store)), items, items, items, Engine.Prefab(() => BuildParamsTab(store)) }.Select(t => (RectTransform)t.transform).ToArray());
            for (int i = 0; i < 6; i++)
                Ui("Tab" + i, tabs.transform, typeof(Image), typeof(ShopV2TabBtn)).GetComponent<ShopV2TabBtn>().Index = i;
            return window;
        }

        // An item tab (inventory, tournament, weapon or armour shop by its index): the list of item tiles and the selected item's panel.
        static GameObject BuildItemsTab(Transform store)
        {
            // The four sprites liga1 to liga4 are made once and shared by both liga showers on
            // every tile and by the selected item's required-liga image.
            var tab = Ui("ItemsTab", null);
            var ligas = Enumerable.Range(1, 4).Select(i => new Sprite { name = "liga" + i }).ToArray();
            var list = Part<ShopV2ItemLoader>("ItemList", tab.transform);
            Set(list, "_prefubForShop", Engine.Prefab(() =>
            {
                var tile = Ui("ItemTile", null, typeof(Image), typeof(BtnPurchaceItem)).GetComponent<BtnPurchaceItem>();
                Set(tile, "_iconImage", Part<Image>("Icon", tile.transform));
                Set(tile, "_name", Part<Text>("Name", tile.transform));
                Set(tile, "_selection", Ui("Selection", tile.transform));
                // Each tile gets two liga showers, available and unavailable, and each one is
                // stored in the tile field with the same name.
                foreach (var liga in new[] { "_avalibleLiga", "_unavalibleLiga" })
                {
                    var shower = Ui(liga, tile.transform, typeof(Image), typeof(ShopItemLigaShower)).GetComponent<ShopItemLigaShower>();
                    Set(shower, "_ligasSprites", ligas);
                    Set(tile, liga, shower);
                }
                return tile;
            }));

            // One object carries the description, the status-based visibility, the buy controller
            // and the inventory controller, so all their fields point at children of the same
            // panel.
            var panel = Ui("Description", tab.transform, typeof(ShopItemDescription), typeof(ShopShowObjByStatus), typeof(Image), typeof(BuyBtnController), typeof(InventoryController));
            var buy = Button("BuyButton", panel.transform);
            var buyGold = Button("BuyGoldButton", panel.transform);
            var equip = Button("EquipButton", panel.transform);
            var price = Ui("Price", panel.transform, typeof(Text), typeof(SelectedItemPrice));
            var equipped = Ui("Equipped", panel.transform);
            var blocked = Ui("RequiredLiga", panel.transform, typeof(Image), typeof(SelectedItemLiga));
            Set(blocked.GetComponent<SelectedItemLiga>(), "_ligasSprites", ligas);
            Set(panel.GetComponent<BuyBtnController>(), "_buyBtn", buy);
            Set(panel.GetComponent<BuyBtnController>(), "_buyGoldBtn", buyGold);
            Set(panel.GetComponent<BuyBtnController>(), "_prefubInapForDificitGold", store);
            Set(panel.GetComponent<InventoryController>(), "_equipBtn", equip);
            var status = panel.GetComponent<ShopShowObjByStatus>();
            // The price object appears in four of these lists: enough gold, gold deficit,
            // tournament and tournament deficit. It is therefore shown whenever any of those
            // states is active.
            Set(status, "_showGoldEnouth", new[] { buy.gameObject, price });
            Set(status, "_showGoldDificit", new[] { buyGold.gameObject, price });
            Set(status, "_showBlocked", new[] { blocked });
            Set(status, "_canEquepe", new[] { equip.gameObject });
            Set(status, "_equeped", new[] { equipped });
            Set(status, "tournament", new[] { buy.gameObject, price });
            Set(status, "tournamentDif", new[] { buyGold.gameObject, price });
            return tab;
        }

        // The tournament currency beside the store's gold packs, which stay open in the tab.
        static GameObject BuildCurrencyTab(Transform store)
        {
            var tab = Ui("TournamentCurrencyTab", null);
            // The store asset is instantiated as a child of the tab, and the search passes true so
            // that an InAppsManager on an inactive object is also found.
            var inApps = UnityEngine.Object.Instantiate(store, tab.transform).GetComponentInChildren<InAppsManager>(true);
            // "_dontDestroyOnClose" is set to true on the store copy, and BuyTournamentCurrency
            // receives the same instance.
            Set(inApps, "_dontDestroyOnClose", true);
            var buy = Part<BuyTournamentCurrency>("BuyTournamentCurrency", tab.transform);
            Set(buy, "inAppsManager", inApps);
            Set(buy, "button", Button("Buy", buy.transform));
            Set(buy, "priceText", Part<Text>("Price", buy.transform));
            Set(buy, "tournamentCurrencyText", Part<Text>("Count", buy.transform));
            // The offer is 10 tournament currency for 1000 gold.
            Set(buy, "countTournamentCurrency", 10);
            Set(buy, "priceGold", 1000);
            return tab;
        }

        // The stat upgrade: a row per parameter, the card that sums the gold with confirm and cancel, the gold-deficit panel.
        static GameObject BuildParamsTab(Transform store)
        {
            var tab = Ui("CharacterParams", null);
            var card = Part<CharacterParamsCard>("Card", tab.transform);
            Set(card, "_totalCard", Ui("Total", card.transform));
            Set(card, "_totalText", Part<Text>("TotalGold", card.transform));
            foreach (var counter in new[] { "_healthCounterText", "_strengthCounterText", "_enduranceCounterText" })
                Set(card, counter, Part<Text>(counter, card.transform));
            // Unlike Button's runtime listener, AddPersistentListener stores the call in the
            // event's persistent list.
            UnityEventTools.AddPersistentListener(Button("Confirm", card.transform).onClick, card.ConfirmPurchaseStat);
            UnityEventTools.AddPersistentListener(Button("Cancel", card.transform).onClick, card.CancelPurchaseStat);
            foreach (var type in new[] { "Health", "Strength", "Endurance" })
            {
                var row = Ui(type, tab.transform, typeof(Image), typeof(Button), typeof(CharacterParamsSetting)).GetComponent<CharacterParamsSetting>();
                UnityEventTools.AddPersistentListener(row.GetComponent<Button>().onClick, row.Click);
                // The enum type is read from the private instance field "_type" declared on the
                // row's own class, and the row name is parsed into it. For example, "Endurance"
                // becomes the enum member named Endurance. A name the enum lacks makes Enum.Parse
                // throw.
                Set(row, "_type", Enum.Parse(row.GetType().GetField("_type", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).FieldType, type));
                foreach (var text in new[] { "_value", "_price", "_atMaxText" })
                    Set(row, text, Part<Text>(text, row.transform));
                // These three fields receive bare GameObjects with only a RectTransform, named
                // after each field.
                foreach (var go in new[] { "_buttonPlus", "_coinIcon", "_valueBack" })
                    Set(row, go, Ui(go, row.transform));
                Set(row, "_buttonMoney", Part<Image>("_buttonMoney", row.transform));
            }
            var inApp = Part<CharacterParamsInAppPanel>("InAppPanel", tab.transform);
            var panel = Ui("Panel", inApp.transform);
            Set(inApp, "_inAppPanel", panel);
            Set(inApp, "_amountText", Part<Text>("Amount", panel.transform));
            // The gold button inside the deficit panel opens the store with ShowDeficit set, the
            // same way the arena card's Buy button does.
            var open = Button("BuyGold", panel.transform).gameObject.AddComponent<OpenInAppsPanelButton>();
            open.Prefub = store;
            open.ShowDeficit = true;
            return tab;
        }

        static GameObject BuildLeaderboardWindow()
        {
            var window = Ui("Leaderboard", null, typeof(UiManageablePanel));
            var listRoot = Ui("List", window.transform, typeof(BestScoreList));
            var list = listRoot.GetComponent<BestScoreList>();
            // The spinner and the login item are direct children of the window, not of the list.
            list.LoadingSpinner = Ui("Spinner", window.transform);
            list.LoginListItem = Ui("LoginItem", window.transform);
            // The row prefab is a root Image with a BestScoreListItem, plus three children for the
            // picture, name and value.
            list.BestScoreListItem = Engine.Prefab(() =>
            {
                var item = Ui("Entry", null, typeof(Image), typeof(BestScoreListItem)).GetComponent<BestScoreListItem>();
                Set(item, "_playerImage", Ui("Player", item.transform, typeof(Image)).GetComponent<Image>());
                Set(item, "_nickNameText", Ui("Name", item.transform, typeof(Text)).GetComponent<Text>());
                Set(item, "_statValueText", Ui("Value", item.transform, typeof(Text)).GetComponent<Text>());
                return item;
            });
            // The player's own row has the same Name and Value child layout as the list rows, but
            // it is not a copy of the row prefab.
            var player = Ui("PlayerItem", window.transform);
            Set(list, "_playerItem", player.transform);
            Set(list, "_playerNameText", Ui("Name", player.transform, typeof(Text)).GetComponent<Text>());
            Set(list, "_playerStatsText", Ui("Value", player.transform, typeof(Text)).GetComponent<Text>());
            var rename = Ui("RenamePanel", window.transform);
            Set(list, "renameRequestPanel", rename.transform);
            Set(list, "renameInputField", Ui("Input", rename.transform, typeof(InputField)).GetComponent<InputField>());
            Set(list, "renameRequestErrorText", Ui("Error", rename.transform, typeof(Text)).GetComponent<Text>());
            // The rename panel's confirm and cancel buttons sit inside the panel, while the two
            // request buttons sit directly on the window.
            Set(list, "renameConfirmButton", Button("Confirm", rename.transform));
            Set(list, "renameCancelButton", Button("Cancel", rename.transform));
            Set(list, "renameRequestButton1", Button("Rename1", window.transform));
            Set(list, "renameRequestButton2", Button("Rename2", window.transform));
            return window;
        }

        /// <summary>
        /// Creates an empty spawn point at a world position, turned to face the world origin. For
        /// example, (0,0,15) gives LookRotation((0,0,−1)), which looks back toward the centre.
        /// </summary>
        static Transform Point(string name, Transform parent, Vector3 position)
        {
            var point = new GameObject(name).transform;
            // SetParent keeps world values by default, and the position is then set in world
            // space, so the parent's pose does not shift the point.
            point.SetParent(parent);
            point.position = position;
            point.rotation = Quaternion.LookRotation(-position.normalized);
            return point;
        }

        // Each spawn system looks at the battle's type and only the one of its kind spawns.
        public static void BuildArena()
        {
            // Builds the arena scene: the HUD with attack, joystick and pause, the end controller
            // with its panels, the battle camera rig, and three spawn systems with their points.
            var canvas = Ui("BattleCanvas", null, typeof(Canvas));
            var end = canvas.AddComponent<GameEndController>();
            // Pressing the attack button reports the button down under
            // UserController.AttackButtonName through CrossPlatformInputManager.
            var attack = Button("AttackButton", canvas.transform, () => UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetButtonDown(TPC_Controller.UserController.AttackButtonName));
            var joystick = Ui("MoveJoystick", canvas.transform, typeof(MobileSwipeJoystick));
            Ui("Stick", joystick.transform, typeof(Image));
            var pause = Button("PauseButton", canvas.transform, end.TogglePause);
            // The attack button, the joystick and the pause button are the objects hidden when the
            // battle ends.
            Set(end, "_hideOnEnd", new[] { attack.gameObject, joystick, pause.gameObject });
            // Each EndPanel and PausePanel call makes its own prefab, so the five panel fields
            // never share an instance.
            Set(end, "_vctrPanelPrefub", EndPanel("VictoryPanel"));
            Set(end, "_deadPanelPrefub", EndPanel("DefeatPanel"));
            Set(end, "endBattleRoyalPanel", EndPanel("BattleRoyalEndPanel"));
            Set(end, "_pausePanelPrefub", PausePanel("PausePanel"));
            Set(end, "pauseBattleRoyal", PausePanel("BattleRoyalPausePanel"));
            end.RateAppDialogPrefab = Engine.Prefab(() => Ui("RateAppDialog", null));
            new GameObject("FpsWatcher", typeof(FpsWatcher));
            new GameObject("Boosters", typeof(BoostersControllerOnSingleBtl));
            new GameObject("Cage", typeof(cageOpening)).transform.position = new Vector3(0, 0, 20);
            // The battle camera: a rig that the drag turns, with the camera at its offset.
            var camera = new GameObject("Camera", typeof(Camera), typeof(TPC_Controller.CameraAutoOffseter)) { tag = "MainCamera" };
            // The camera is placed under the rig with worldPositionStays false, so its local pose
            // stays as created and CameraAutoOffseter places it relative to the turner.
            camera.transform.SetParent(new GameObject("BattleCamera", typeof(TPC_Controller.CameraTurner)).transform, false);

            // One revive dialog prefab is shared by the deathmatch and team spawn systems.
            var revive = ReviveDialog();
            var deathMatch = new GameObject("DeathMatchSpawn").AddComponent<DeathMathSpawnSystem>();
            deathMatch.ReviveDialogPrefab = revive;
            // There are six points on a 15 m circle, 60° apart. For example, i=1 rotates (0,0,15)
            // by 60° about y to about (12.99, 0, 7.5), facing the centre.
            for (int i = 0; i < 6; i++)
                Point("Point" + i, deathMatch.transform, Quaternion.Euler(0, 60 * i, 0) * new Vector3(0, 0, 15));
            var commandMatch = new GameObject("CommandMatchSpawn").AddComponent<CommandMathSpawnSystem>();
            commandMatch.ReviveDialogPrefab = revive;
            // There are two teams of three points, at x −3, 0 and 3. Team1 is at z −6 and Team2 at
            // z 6, so the teams face each other across the origin.
            for (int team = 0; team < 2; team++)
            {
                var side = new GameObject("Team" + (team + 1)).transform;
                side.SetParent(commandMatch.transform);
                for (int i = 0; i < 3; i++)
                    Point("Point" + i, side, new Vector3(3 * i - 3, 0, team == 0 ? -6 : 6));
            }
            var royal = new GameObject("BattleRoyalSpawn").AddComponent<BattleRoyalSpawnSystem>();
            var points = new GameObject("SpawnPoints").transform;
            points.SetParent(royal.transform);
            // There are eight battle-royale points on a 12 m circle, 45° apart.
            for (int i = 0; i < 8; i++)
                Point("Point" + i, points, Quaternion.Euler(0, 45 * i, 0) * new Vector3(0, 0, 12));
            var weapons = new GameObject("WeaponPoints").transform;
            weapons.SetParent(royal.transform);
            foreach (var type in new[] { WeaponType.oneHand, WeaponType.shield })
            {
                // The one-handed weapon point is at x −2 and the shield point at x 2, both at z 2,
                // and each has _numMax 9.
                var weapon = Point(type + "Point", weapons, new Vector3(type == WeaponType.shield ? 2 : -2, 0, 2)).gameObject.AddComponent<WeaponSpawnPoint>();
                Set(weapon, "_type", type);
                Set(weapon, "_numMax", 9);
            }
            // The battle-royale system receives the parent transforms, not arrays, so its points
            // are the children of those parents.
            Set(royal, "spawnPoints", points);
            Set(royal, "weaponSpawnPoints", weapons);
        }

        // Victory, defeat and battle-royale end panels: their button goes back to the main menu.
        static Transform EndPanel(string name)
        {
            // Each panel is a root Image whose ToMenu button carries a ReloadLevelBtn.
            return Engine.Prefab(() =>
            {
                var panel = Ui(name, null, typeof(Image));
                Button("ToMenu", panel.transform).gameObject.AddComponent<ReloadLevelBtn>();
                return panel.transform;
            });
        }

        // The pause panel: leaving a story battle goes to the menu at once, leaving an arena asks first.
        static Transform PausePanel(string name)
        {
            return Engine.Prefab(() =>
            {
                var panel = Ui(name, null, typeof(Image));
                // ToMenu hides itself and shows the leave confirmation through GamePauseMenuBtn's
                // lists. The Leave button inside the confirmation is the one that reloads.
                var toMenu = Ui("ToMenu", panel.transform, typeof(Image), typeof(GamePauseMenuBtn));
                var confirm = Ui("LeaveConfirm", panel.transform);
                Button("Leave", confirm.transform).gameObject.AddComponent<ReloadLevelBtn>();
                // The confirmation starts hidden, so leaving takes two presses when it goes
                // through GamePauseMenuBtn.
                confirm.SetActive(false);
                Set(toMenu.GetComponent<GamePauseMenuBtn>(), "_hideElements", new[] { toMenu });
                Set(toMenu.GetComponent<GamePauseMenuBtn>(), "_showElements", new[] { confirm });
                return panel.transform;
            });
        }

        // The dialog sits under a root that it destroys when it closes.
        static GameObject ReviveDialog()
        {
            // The store asset is loaded once per ReviveDialog call, and every copy of the dialog
            // refers to it.
            var store = Resources.Load<GameObject>("InApps/CanvasInApps");
            return Engine.Prefab(() =>
            {
                var root = Ui("ReviveCanvas", null, typeof(Canvas));
                var dialog = Ui("ReviveDialog", root.transform, typeof(Image), typeof(ReviveCharacterDialog)).GetComponent<ReviveCharacterDialog>();
                dialog.InAppManagerPrefab = store;
                dialog.GoldCostText = Ui("GoldCost", dialog.transform, typeof(Text)).GetComponent<Text>();
                UnityEventTools.AddPersistentListener(Button("ForGold", dialog.transform).onClick, dialog.ForGold);
                dialog.ForAdsButton = Button("ForAd", dialog.transform);
                // ForAdsButton is both kept in a field and given a persistent listener, while the
                // gold and reject buttons are reachable only through their listeners.
                UnityEventTools.AddPersistentListener(dialog.ForAdsButton.onClick, dialog.ForAd);
                UnityEventTools.AddPersistentListener(Button("Reject", dialog.transform).onClick, dialog.OnRejected);
                // The Canvas root is returned, not the dialog, so spawning the prefab creates the
                // whole canvas.
                return root;
            });
        }

        // The first launch's battle: the player, one enemy and the two tutorial steps with the HUD they show.
        public static void BuildTutorialArena()
        {
            // Builds the tutorial scene: the hidden HUD, the player and enemy spawn points, the
            // enemy's sword point, and the tutorial with its two steps.
            var canvas = Ui("BattleCanvas", null, typeof(Canvas));
            var attack = Button("AttackButton", canvas.transform);
            var joystick = Ui("MoveJoystick", canvas.transform, typeof(MobileSwipeJoystick));
            Ui("Stick", joystick.transform, typeof(Image));
            // The attack button and the joystick start inactive. Program's PlayAsThePlayer acts
            // only when one of them is activeSelf, and it waits 5 seconds after the first sight
            // before acting.
            attack.gameObject.SetActive(false);
            joystick.SetActive(false);
            new GameObject("PlayerSpawnPoint", typeof(PlayerSpawnPoint));
            var enemy = new GameObject("EnemySpawnPoint").AddComponent<SpawnPoint>();
            enemy.transform.position = new Vector3(0, 0, 7);
            // The enemy stands 7 m along z and is turned 180° to face the player's side.
            enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
            // _fraction is set to 2 and _count to 1.
            Set(enemy, "_fraction", 2);
            Set(enemy, "_count", 1);
            var sword = new GameObject("EnemyWeaponPoint").AddComponent<AdapterRPGtoTPC.WeaponCreatorPoint>();
            // On the near edge of the enemy's spawn area (its point ± 3 m), where the enemy sees it wherever it stands, 4 m from the player.
            sword.transform.position = enemy.transform.position + enemy.transform.forward * 3;
            // The sword is a one-handed weapon point with _numMax 9, set the same way as the
            // arena's weapon points.
            Set(sword, "_type", WeaponType.oneHand);
            Set(sword, "_numMax", 9);

            var tutorial = new GameObject("Tutorial").AddComponent<TutorialInitializer>();
            tutorial.MoveJoystick = joystick;
            tutorial.AttackButton = attack;
            // The attack step gets a hint prefab: an animated finger, plus a circle that starts
            // hidden.
            var simpleAttack = Step<TSSimpleAttack>(tutorial.transform);
            Set(simpleAttack, "_buttonClickHintPrefab", Engine.Prefab(() =>
            {
                var hint = Ui("ButtonClickHint", null, typeof(ButtonClickHint)).GetComponent<ButtonClickHint>();
                Set(hint, "_animator", Ui("Finger", hint.transform, typeof(Animator)).GetComponent<Animator>());
                var circle = Ui("Circle", hint.transform, typeof(Image));
                circle.SetActive(false);
                Set(hint, "_circle", circle);
                return hint;
            }));
            var evade = Step<TSEvade>(tutorial.transform);
            // The evade step's hint is only an animated finger, and its Animator is not assigned
            // to any field.
            Set(evade, "_joystickSwipeHintPrefab", Engine.Prefab(() =>
            {
                var hint = Ui("JoystickSwipeHint", null, typeof(JoystickSwipeHint)).GetComponent<JoystickSwipeHint>();
                Ui("Finger", hint.transform, typeof(Animator));
                return hint;
            }));
            // The steps are stored in this order: the attack step first, then the evade step.
            Set(tutorial, "_steps", new TutorialStep[] { simpleAttack, evade });
        }

        // A step slows the game down with its own time-scale limit, switched off until the step needs it.
        static T Step<T>(Transform parent) where T : TutorialStep
        {
            // The object is named after the step's type, for example "TSEvade", and also carries
            // its own TimeScaleLimitContainer.
            var step = new GameObject(typeof(T).Name, typeof(T), typeof(TimeScaleLimitContainer));
            step.transform.SetParent(parent);
            step.GetComponent<TimeScaleLimitContainer>().enabled = false;
            return step.GetComponent<T>();
        }

        // Sets a serialized field as the scene file does.
        public static void Set(object target, string field, object value)
        {
            // Walks from the runtime type up through each base type. DeclaredOnly limits each
            // lookup to its own level, so the most derived field with that name wins. A value of
            // the wrong type makes FieldInfo.SetValue throw an ArgumentException.
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            // Reached only when no level declares the field. The exception carries the runtime
            // type name and the field name.
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
