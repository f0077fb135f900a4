/*
 * Loads the main-menu scene through the host, opens the armory and switches tabs by calling each
 * tab button's pointer-up. It then works the shop, inventory and stat panels through their
 * buttons. Static state is reset in the constructor by reflection. What the menu character shows
 * is read from its hold interactions, while what is saved is read from GameData after Unload, so a
 * try-on and a purchase can be told apart.
 */
using System.Linq;
using System.Reflection;
using AdapterRPGtoTPC;
using DZ_RPG_Engine;
using Game.Framework.Systems;
using PeldaTia;
using TPC_Controller;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Jobs 21, 27 and 28: the menu character, the armory's shop and inventory, the stat upgrade, in the main-menu
    // scene as the host builds it. A new player has the starting sword (sword@3) and the 110 gold of a new game.
    public class ArmoryTests : EngineTest
    {
        const string Armory = "MainMenuCanvas/Windows/Armory(Clone)";

        /// <summary>
        /// Setting the tab panel's window index to -1 and clearing the customizator's human and the
        /// gold deficit keeps tab, try-on and deficit state from one test out of the next.
        /// </summary>
        public ArmoryTests()
        {
            typeof(ShopV2TabPanel).GetField("_currentWindowIndex", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);
            typeof(StaticCharacterCustomizator).GetField("_human", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            InAppsManager.difficitGold = 0;
        }

        /// <summary>
        /// Frames after the load and a step after the click come before any armory path is looked
        /// up; Tab then waits 0.2 seconds for the chosen tab.
        /// </summary>
        static void OpenArmory(int tab)
        {
            Host.Scenes.Register();
            SceneManager.LoadScene((int)Scene.MainMenu);
            Engine.Frames(2);
            Click("MainMenuCanvas/Windows/MainWindow(Clone)/ArmoryButton");
            Engine.Step();
            Tab(tab);
        }

        static void Tab(int index)
        {
            // The tab button acts on pointer-up, called here with a null event.
            GameObject.Find(Armory + "/Tabs/Tab" + index).GetComponent<ShopV2TabBtn>().OnPointerUp(null);
            Engine.Seconds(0.2f);
        }

        /// <summary>
        /// The open tab's content is the first child of TabWindow, so after a tab switch this
        /// returns the new content.
        /// </summary>
        static Transform TabWindow { get { return GameObject.Find(Armory + "/TabWindow").transform.GetChild(0); } }

        /// <summary>
        /// A tile name such as item@sword@3 matches the oneHand with appearance 3 in Wears and
        /// Dressed.
        /// </summary>
        static string[] Tiles() { return TabWindow.GetComponentsInChildren<BtnPurchaceItem>().Select(t => t.ShopItem.ItemName).ToArray(); }

        static void Select(string item)
        {
            // First throws if no tile has that name, so the test fails at the missing item.
            TabWindow.GetComponentsInChildren<BtnPurchaceItem>().First(t => t.ShopItem.ItemName == item).OnPointerClick(null);
            Engine.Step();
        }

        static GameObject Part(string path) { return TabWindow.Find(path).gameObject; }

        static void Click(string path) { GameObject.Find(path).GetComponent<Button>().onClick.Invoke(); }

        static int Gold { get { return GameData.GetGameData().CurrentGold; } }

        /// <summary>
        /// This reads the character held in GameData, so it reflects saved equipment rather than
        /// what the menu character is trying on.
        /// </summary>
        static bool Wears(ItemType type, int appearance)
        {
            return GameData.GetGameData().MainCharacter.ClosedOnHuman.AllCarringObjects.Any(c => c.CarredRPGGameObject.ConvertToItemType() == type && c.CarredRPGGameObject.Appearance == appearance);
        }

        // What the menu character in the scene holds and wears, as item type and appearance.
        static string[] Dressed()
        {
            // Objects that map to no RPG object are dropped, and sorting makes the result
            // independent of interaction order.
            return TPCStaticActionListner.TPCHuman.ActiveInteractions.OfType<TPC_Controller.DZInteractiveObject.HoldInteraction>().Select(i => RPGGOTransformsManager.GetRPGGO(i.SubmissiveObject.ObjTransform))
                .Where(o => o != null).Select(o => o.ConvertToItemType() + " " + o.Appearance).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void Job21_MenuCharacterIsDressedForATryAndUndressedByTheSave()
        {
            OpenArmory(4);
            Assert.Equal(new[] { "oneHand 3" }, Dressed());
            // The stat bars are collected before the try-on. The armor bar's Current fill above
            // Saved shows the tried armor raises the stat over the saved value.
            var deltas = GameObject.Find(Armory).GetComponentsInChildren<ShowerCharParamDelta>();

            Select("item@armor@0");
            Engine.Seconds(1f);
            Assert.Equal(new[] { "armor 0", "oneHand 3" }, Dressed());
            var armor = deltas.First(d => d.name == "armor").transform;
            Assert.True(armor.Find("Current").GetComponent<Image>().fillAmount > armor.Find("Saved").GetComponent<Image>().fillAmount);

            // Unloading without a save drops the try-on, whereas clothing cloth 2 and saving
            // before the unload keeps it as armor 2.
            StaticCharacterCustomizator.Unload();
            Engine.Step();
            Assert.Equal(new[] { "oneHand 3" }, Dressed());
            StaticCharacterCustomizator.ClothObject(RPGObjectsAsset.Instance.GetCloth(2));
            StaticCharacterCustomizator.Save();
            StaticCharacterCustomizator.Unload();
            Engine.Step();
            Assert.Equal(new[] { "armor 2", "oneHand 3" }, Dressed());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ArmoryButton_FlashesWhenTheStoryReachesANewLeague()
        {
            // Story progress 12 is enough for the armory button to get a flash when the menu
            // loads.
            GameData.GetGameData().CurrentProgress = 12;
            Host.Scenes.Register();
            SceneManager.LoadScene((int)Scene.MainMenu);
            Engine.Frames(2);
            Assert.NotNull(GameObject.Find("MainMenuCanvas/Windows/MainWindow(Clone)/ArmoryButton/Flash(Clone)"));
        }

        [Fact]
        public void Job27_ShopListsDressesAndSellsForGold_InventoryEquips()
        {
            OpenArmory(3);
            // A new game has 110 gold; this tab offers the hammer but leaves out the starting
            // sword@3 and armor@0.
            Assert.Equal(110, Gold);
            Assert.Contains("item@hammer@0", Tiles());
            Assert.DoesNotContain("item@sword@3", Tiles());
            Assert.DoesNotContain("item@armor@0", Tiles());

            // Selecting a tile dresses the menu character in it; the name shows appearance 0 as
            // Sword 1, and the price is 100.
            Select("item@sword@0");
            Assert.Equal("Sword 1", ShopItemDescription.Inst.ShopBtn.transform.Find("Name").GetComponent<Text>().text);
            Assert.Equal(new[] { "oneHand 0" }, Dressed());
            Assert.Equal("100", Part("Description/Price").GetComponent<Text>().text);
            Part("Description/BuyButton").GetComponent<Button>().onClick.Invoke();
            Engine.Step();
            // Buying removes the tile and leaves 10 of the 110 gold, and the reloaded character
            // wears the new sword.
            Assert.DoesNotContain("item@sword@0", Tiles());
            GameData.Unload();
            Assert.Equal(10, Gold);
            Assert.True(Wears(ItemType.oneHand, 0));

            Tab(0);
            // The inventory tab lists both swords. Equipping sword@3 shows Equipped and, after a
            // reload, it replaces sword@0 in what is worn.
            Assert.Equal(new[] { "item@sword@0", "item@sword@3" }, Tiles().OrderBy(n => n));
            Select("item@sword@3");
            Assert.True(Part("Description/EquipButton").activeSelf);
            Part("Description/EquipButton").GetComponent<Button>().onClick.Invoke();
            Assert.True(Part("Description/Equipped").activeSelf);
            GameData.Unload();
            Assert.True(Wears(ItemType.oneHand, 3));
            Assert.False(Wears(ItemType.oneHand, 0));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void Shop_TooLittleGoldShowsTheDeficitAndOpensTheStore_AHigherLeagueIsBlocked()
        {
            OpenArmory(4);
            Select("item@armor@3");
            // armor@3 needs league 2, shown by the liga2 sprite, and has no buy button. armor@1
            // hides its buy button too, and its gold button records a deficit of 90 with 110 gold
            // held.
            Assert.Equal("liga2", Part("Description/RequiredLiga").GetComponent<Image>().sprite.name);
            Assert.False(Part("Description/BuyButton").activeSelf);

            Select("item@armor@1");
            Assert.False(Part("Description/BuyButton").activeSelf);
            Part("Description/BuyGoldButton").GetComponent<Button>().onClick.Invoke();
            Engine.Step();
            Assert.Equal(90, InAppsManager.difficitGold);
            var store = InAppsManager.Instance;
            Assert.True(store.transform.Find("DeficitGoldPanel").gameObject.activeSelf);

            // Refused by billing, the store closes on its own buttons and the armory is as it was.
            Click("CanvasInApps(Clone)/InApps/DeficitGoldPanel/Close");
            Assert.False(store.transform.Find("DeficitGoldPanel").gameObject.activeSelf);
            Click("CanvasInApps(Clone)/InApps/gold1000");
            Engine.Seconds(0.2f);
            Click("CanvasInApps(Clone)/InAppsErrorPanel(Clone)/Close");
            Click("CanvasInApps(Clone)/InApps/Close");
            Engine.Step();
            Assert.Null(GameObject.Find("CanvasInApps(Clone)"));
            Assert.True(Part("Description").activeInHierarchy);
            Assert.Equal(110, Gold);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TournamentShop_SellsForTournamentCurrency_TooLittleLeadsToItsTab()
        {
            // AddCurrency is given the difference, which may be negative, so the balance is
            // exactly 30 whatever an earlier test left.
            PlayerDataManager.AddCurrency(Currency.MedalRed, 30 - PlayerDataManager.GetCurrency(Currency.MedalRed));
            OpenArmory(2);
            Assert.Equal(new[] { "item@armor@7", "item@hammer@3", "item@shield@3", "item@sword@10" }, Tiles().OrderBy(n => n));

            Select("item@sword@10");
            Part("Description/BuyButton").GetComponent<Button>().onClick.Invoke();
            // sword@10 costs 20 medals, leaving 10, and no gold.
            Assert.Equal(10, PlayerDataManager.GetCurrency(Currency.MedalRed));
            Assert.Equal(110, Gold);
            Assert.True(Wears(ItemType.oneHand, 10));

            Select("item@shield@3");
            Select("item@hammer@3");
            Part("Description/BuyButton").GetComponent<Button>().onClick.Invoke();
            Select("item@shield@3");
            // The shield's currency button switches to the tournament currency tab. That tab's buy
            // button, with too little gold, opens the deficit panel, which Part finds under the
            // tab window.
            Part("Description/BuyGoldButton").GetComponent<Button>().onClick.Invoke();
            Engine.Step();
            Assert.Equal("TournamentCurrencyTab(Clone)", TabWindow.name);
            Part("BuyTournamentCurrency/Buy").GetComponent<Button>().onClick.Invoke();
            Assert.True(Part("CanvasInApps(Clone)/InApps/DeficitGoldPanel").activeSelf);

            // With the gold, the price is confirmed first: a cancel buys nothing, an accept buys the currency.
            GameData.GetGameData().CurrentGold = 1100;
            int medals = PlayerDataManager.GetCurrency(Currency.MedalRed);
            // At 1100 gold the buy asks to confirm 1000. After a cancel and a second try, Ok
            // leaves 100 gold and 10 more medals.
            Part("BuyTournamentCurrency/Buy").GetComponent<Button>().onClick.Invoke();
            Assert.Equal("Spend 1000 gold?", GameObject.Find("MessagesManager(Clone)/Dialog/Content").GetComponent<Text>().text);
            Click("MessagesManager(Clone)/Dialog/Choose/Cancel");
            Part("BuyTournamentCurrency/Buy").GetComponent<Button>().onClick.Invoke();
            Click("MessagesManager(Clone)/Dialog/Choose/Ok");
            Assert.Equal(100, Gold);
            Assert.Equal(medals + 10, PlayerDataManager.GetCurrency(Currency.MedalRed));
        }

        [Fact]
        public void Job28_StatUpgradeCostsByValue_CancelGivesNothing_ConfirmSaves()
        {
            OpenArmory(5);
            var health = GameObject.Find(Armory + "/TabWindow/CharacterParams(Clone)/Health").transform;
            // The first health step costs 100 and the next 200. The second click shows 190, which
            // fits the 200 price less the 10 gold the first step leaves, and MaxHealth already
            // reads 11 before any confirm.
            Assert.Equal("100", health.Find("_price").GetComponent<Text>().text);

            health.GetComponent<Button>().onClick.Invoke();
            Engine.Step();
            Assert.Equal("11", health.Find("_value").GetComponent<Text>().text);
            Assert.Equal("200", health.Find("_price").GetComponent<Text>().text);
            health.GetComponent<Button>().onClick.Invoke();
            Assert.Equal("190", GameObject.Find(Armory + "/TabWindow/CharacterParams(Clone)/InAppPanel/Panel/Amount").GetComponent<Text>().text);
            Assert.Equal(11f, GameData.GetGameData().MainCharacter.MaxHealth);

            // Cancel rolls the stat back to 10 and returns the gold; a later confirm saves 11
            // health for 100 gold.
            Click(Armory + "/TabWindow/CharacterParams(Clone)/Card/Cancel");
            Assert.Equal(10f, GameData.GetGameData().MainCharacter.MaxHealth);
            Assert.Equal("10", health.Find("_value").GetComponent<Text>().text);
            Assert.Equal(110, Gold);

            Engine.Step();
            health.GetComponent<Button>().onClick.Invoke();
            Click(Armory + "/TabWindow/CharacterParams(Clone)/Card/Confirm");
            GameData.Unload();
            Assert.Equal(10, Gold);
            Assert.Equal(11f, GameData.GetGameData().MainCharacter.MaxHealth);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void StatUpgrade_StopsAt40()
        {
            // Strength is saved at 39 with plenty of gold. The first click reaches 40 for 3000,
            // the second changes nothing, and the button turns off with the at-max text shown.
            GameData.GetGameData().CurrentGold = 10000;
            GameData.GetGameData().MainCharacter.MaxSterngth = 39;
            GameData.GetGameData().Save();
            OpenArmory(5);
            var strength = GameObject.Find(Armory + "/TabWindow/CharacterParams(Clone)/Strength").transform;
            Assert.Equal("3000", strength.Find("_price").GetComponent<Text>().text);
            strength.GetComponent<Button>().onClick.Invoke();
            Engine.Step();
            strength.GetComponent<Button>().onClick.Invoke();
            Engine.Step();
            Assert.Equal(40f, GameData.GetGameData().MainCharacter.MaxSterngth);
            Assert.False(strength.GetComponent<Button>().interactable);
            Assert.True(strength.Find("_atMaxText").gameObject.activeSelf);
        }
    }
}
