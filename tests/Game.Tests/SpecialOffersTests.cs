/*
 * Checks how the main menu offers special and starter packs: the panel shown on first opening, a
 * shower that opens offers on a chosen window transition, a switcher that swaps the spec-pack
 * button for the progress element, and a button that opens the offers directly. OffersWindow
 * builds the offers prefab with one child per SpecialRewardType and fills its private element list
 * through reflection. Shown reads back which of those children, plus starterPackText, are active
 * in the opened clone. Dispose clears remote settings, so a flag set in one test does not carry
 * into the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GladiatorMainMenu;
using PeldaTia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 30: the starter-pack and special offers and the buttons that show them.
    public class SpecialOffersTests : MenuTest
    {
        public SpecialOffersTests() : base(typeof(FirstOpenGoldPanel), typeof(SpecPackShower)) { }

        public override void Dispose()
        {
            RemoteSettings.Values.Clear();
            base.Dispose();
        }

        // The special offers window: an element per reward type and the two texts.
        static RectTransform OffersWindow(Transform prefabs)
        {
            var window = Window(prefabs, "SpecialInApps", UiManageablePanelType.SpecialInAppsWindow, typeof(SpecialInAppsWindow));
            Engine.Build(() =>
            {
                var offers = window.GetComponent<SpecialInAppsWindow>();
                Wire(offers, window);
                // Touple is a private nested type, so the list is built by reflection as a
                // List<Touple> with one (reward type, child transform) entry per enum value, each
                // child named after its value so Shown can find it.
                var touple = typeof(SpecialInAppsWindow).GetNestedType("Touple", BindingFlags.NonPublic);
                var elements = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(touple));
                foreach (SpecialRewardType type in Enum.GetValues(typeof(SpecialRewardType)))
                {
                    var element = new GameObject(type.ToString()).transform;
                    element.SetParent(window);
                    elements.Add(Activator.CreateInstance(touple, type, element));
                }
                // Replaces the window's private element list with the one built here.
                Set(offers, "elements", elements);
            });
            return window;
        }

        static string[] Shown(string window)
        {
            // Looks up the instantiated window by its "(Clone)" name, so it only works after the
            // prefab has been opened; if no clone exists, GameObject.Find returns null and reading
            // transform throws.
            var offers = GameObject.Find(window + "(Clone)").transform;
            // Names come in enum declaration order followed by starterPackText, and the result
            // keeps that order, which the array equality checks rely on; a name with no matching
            // child makes Find return null and the lookup throw.
            return Enum.GetNames(typeof(SpecialRewardType)).Concat(new[] { "starterPackText" }).Where(n => offers.Find(n).gameObject.activeSelf).ToArray();
        }

        [Fact]
        public void FirstMenuOpening_OffersBothStarterPacksOnce()
        {
            var menu = BuildMainMenu();
            var window = OffersWindow(Prefabs());
            Set(Make<FirstOpenGoldPanel>(), "specPackPrefub", window.gameObject);
            // One step lets the panel open the offers window.
            Engine.Step();

            Assert.Equal(UiManageablePanelType.SpecialInAppsWindow, ActiveWindow());
            // On the first opening only the two starter packs and their text are active.
            Assert.Equal(new[] { "StarterPackLow", "StarterPackMedium", "starterPackText" }, Shown("SpecialInApps"));

            // After going back, a second panel leaves the main menu active, so the starter offer
            // is shown only once.
            menu.ShowPrevWindow();
            Set(Make<FirstOpenGoldPanel>(), "specPackPrefub", window.gameObject);
            Engine.Step();
            Assert.Equal(UiManageablePanelType.MainMenu, ActiveWindow());
        }

        [Fact]
        public void SpecialOffer_ShownOnceOnItsTransitionFromStoryProgressFiveWithAnUnboughtPack()
        {
            var menu = BuildMainMenu();
            var prefabs = Prefabs();
            var story = Window(prefabs, "Story", UiManageablePanelType.StoryPanel);
            var shower = Engine.Build(() =>
            {
                var s = Make<SpecPackShower>();
                Set(s, "specPackWindowPrefab", OffersWindow(prefabs));
                var transition = typeof(SpecPackShower).GetNestedType("WindowTransition", BindingFlags.NonPublic);
                // The true argument lets Activator call WindowTransition's nonpublic constructor.
                var onStory = Activator.CreateInstance(transition, true);
                Set(onStory, "from", UiManageablePanelType.MainMenu);
                Set(onStory, "to", UiManageablePanelType.StoryPanel);
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(transition));
                list.Add(onStory);
                Set(s, "showOnTransitions", list);
                return s;
            });
            var data = GameData.GetGameData();
            // Two of the special packs are recorded as bought, so only GreatGladiatorOfEmperor is
            // expected among the offers.
            data.ComplitedNonConcumeblePurchases.AddRange(new[] { "com.gg.special.1499", "com.gg.special.3790" });

            // At progress 4 the MainMenu to StoryPanel transition shows only the story.
            data.CurrentProgress = 4;
            menu.ShowWindow(story);
            Assert.Equal(UiManageablePanelType.StoryPanel, ActiveWindow());

            menu.ShowPrevWindow();
            // At progress 5 the same transition stacks the offers window over the story.
            data.CurrentProgress = 5;
            menu.ShowWindow(story);
            Assert.Equal(UiManageablePanelType.SpecialInAppsWindow, ActiveWindow());
            Assert.Equal(new[] { "GreatGladiatorOfEmperor" }, Shown("SpecialInApps"));

            // Two back steps close the offers and then the story; reopening the story at progress
            // 5 no longer brings the offer, since it is shown once.
            menu.ShowPrevWindow();
            menu.ShowPrevWindow();
            menu.ShowWindow(story);
            Assert.Equal(UiManageablePanelType.StoryPanel, ActiveWindow());
        }

        [Fact]
        public void SpecPackButton_TakesGameProgressPlaceOnListedWindowsUntilSomethingIsBought()
        {
            var menu = BuildMainMenu();
            var prefabs = Prefabs();
            var store = Window(prefabs, "Store", UiManageablePanelType.StoreWindow);
            var story = Window(prefabs, "Story", UiManageablePanelType.StoryPanel);
            var switcher = Engine.Build(() =>
            {
                var s = Wired<SpecPackElementSwitcher>();
                Set(s, "_panelsToShowSpecPack", new[] { store });
                return s;
            });
            var specPack = switcher.transform.Find("_specPack").gameObject;
            var progress = switcher.transform.Find("_gameProgress").gameObject;
            // Without the remote flag the spec-pack element stays off.
            Assert.False(specPack.activeSelf);

            // ForceUpdate pushes the flag to listeners at once; the current main menu window then
            // shows the spec-pack element.
            RemoteSettings.Values["UseAlterShowModeForSpecPackBtn"] = true;
            RemoteSettings.ForceUpdate();
            Assert.True(specPack.activeSelf);
            // Story is not in _panelsToShowSpecPack, so the element hides there and returns on the
            // store, where it replaces the progress element.
            menu.ShowWindow(story);
            Assert.False(specPack.activeSelf);
            menu.ShowWindow(store);
            Assert.True(specPack.activeSelf);
            Assert.False(progress.activeSelf);

            // Recording a starter-pack purchase and then firing OnEndManager switches the store
            // back to the progress element.
            GameData.GetGameData().ComplitedNonConcumeblePurchases.Add("com.lornemex.gg.start.pack.low");
            InAppsManager.OnEndManager();
            Assert.False(specPack.activeSelf);
            Assert.True(progress.activeSelf);
        }

        [Fact]
        public void SpecPacksButton_OutsideTheStoreOpensTheOffers()
        {
            BuildMainMenu();
            var window = OffersWindow(Prefabs());
            var button = Make<BtnShowSpecPackes>();
            Set(button, "_specPackPrefub", window.gameObject);

            // After a pointer up with null event data and one step, a clone of the offers window
            // must exist.
            button.OnPointerUp(null);
            Engine.Step();

            Assert.NotNull(GameObject.Find("SpecialInApps(Clone)"));
        }
    }
}
