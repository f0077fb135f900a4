/*
 * Drives the store prefab loaded from Resources: opening it through its menu button, buying each
 * product by invoking its button, restoring on Android and iOS, granting a starter pack bought
 * from a menu offer, and choosing a gold pack to cover a deficit.
 * StandardPurchasingModule.TestPaid decides whether a purchase succeeds. Dispose sets it back to
 * false and the platform back to Android for later tests. Open reads InAppsManager.Instance before
 * its step. Buy waits 0.2 s, so the purchase result and its panel exist before the checks.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Framework.Systems;
using GladiatorMainMenu;
using PeldaTia;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Jobs 29 and 31: the in-app store through the billing stand-in, buying tournament currency for gold.
    public class StoreTests : MenuTest
    {
        /// <summary>
        /// Every product bought in the paid test, in the order they are bought.
        /// </summary>
        static readonly string[] Products =
        {
            "gold1000", "gold5000", "com.lornemex.gg.start.pack.low", "com.lornemex.gg.start.pack.medium",
            "com.gg.special.1499", "com.gg.special.3790", "com.gg.special.7490", "strenght.pack"
        };

        public override void Dispose()
        {
            StandardPurchasingModule.TestPaid = false;
            Application.platform = RuntimePlatform.Android;
            base.Dispose();
        }

        // The store window's prefab as the game ships it: a canvas with InAppsManager, a button per product and the deficit panel.
        static InAppsManager StorePrefab()
        {
            // Passing true also finds the manager when its object is inactive in the prefab.
            return Resources.Load<GameObject>("InApps/CanvasInApps").GetComponentInChildren<InAppsManager>(true);
        }

        // Opens the store from its menu button.
        static InAppsManager Open(InAppsManager prefab)
        {
            var open = Make<OpenInAppsPanelButton>();
            // Prefub is given the manager's parent canvas, so the whole canvas is what gets
            // opened.
            open.Prefub = prefab.transform.parent;
            open.OnPointerClick(null);
            // Instance is read right after the click, before stepping; the paid test later
            // compares this reference with null to tell whether the store was destroyed.
            var store = InAppsManager.Instance;
            Engine.Step();
            return store;
        }

        static void Buy(InAppsManager store, string id)
        {
            // Product buttons are children named by product id, and invoking onClick directly
            // bypasses pointer input.
            store.transform.Find(id).GetComponent<Button>().onClick.Invoke();
            Engine.Seconds(0.2f);
        }

        [Fact]
        public void Store_OpensAndAPurchaseFailsThroughTheErrorPanel()
        {
            GameData.GetGameData().CurrentGold = 100;
            var store = Open(StorePrefab());
            Assert.NotNull(store.GetComponentInParent<Canvas>());

            // Without TestPaid the purchase fails, so the error panel appears and gold stays at
            // 100.
            Buy(store, "gold5000");

            var panel = store.GetComponentInParent<Canvas>().GetComponentInChildren<InAppsErrorPanel>();
            Assert.Equal(XLocalization.Get("internet not found"), panel.transform.Find("Title").GetComponent<Text>().text);
            Assert.Equal(100, GameData.GetGameData().CurrentGold);
            // Closing the error panel and stepping once removes it from the canvas.
            panel.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
            Engine.Step();
            Assert.Null(store.GetComponentInParent<Canvas>().GetComponentInChildren<InAppsErrorPanel>());
        }

        [Fact]
        public void PaidStore_EachProductGrantsWhatGameDataAndTheStoreSay()
        {
            StandardPurchasingModule.TestPaid = true;
            var prefab = StorePrefab();
            var data = GameData.GetGameData();
            // Gold each product should grant; strenght.pack grants none.
            var gold = new Dictionary<string, int>
            {
                ["gold1000"] = 1000, ["gold5000"] = 5000, ["com.lornemex.gg.start.pack.low"] = 3500, ["com.lornemex.gg.start.pack.medium"] = 11000,
                ["com.gg.special.1499"] = 26000, ["com.gg.special.3790"] = 75000, ["com.gg.special.7490"] = 200000, ["strenght.pack"] = 0
            };
            foreach (var id in Products)
            {
                // Gold, item count and strength are captured before each purchase so that each
                // check measures only that product's change.
                int before = data.CurrentGold, items = data.GetPurchasedItems().Length, strength = (int)data.MainCharacter.MaxSterngth;
                // The store is reopened for every product because some purchases close it.
                var store = Open(prefab);
                Buy(store, id);
                Assert.True(gold[id] == data.CurrentGold - before, id);
                // Expected new items: gold packs and strenght.pack add 0, the low starter pack 5,
                // the medium 4, and each special pack 2.
                Assert.Equal(id.StartsWith("gold") || id == "strenght.pack" ? 0 : id.Contains("low") ? 5 : id.Contains("medium") ? 4 : 2, data.GetPurchasedItems().Length - items);
                // Expected strength gain: 5 for the low pack, 10 for the medium pack and
                // strenght.pack, and 0 otherwise.
                Assert.Equal(id.Contains("low") ? 5 : id.Contains("medium") || id == "strenght.pack" ? 10 : 0, (int)data.MainCharacter.MaxSterngth - strength);
                // The complete panel shows the gold amount for gold packs, e.g. "5000", and the
                // product id for everything else.
                Assert.Equal(id.StartsWith("gold") ? gold[id].ToString() : id, UnityEngine.Object.FindObjectOfType<InAppsCompletePanel>().transform.Find("Text").GetComponent<Text>().text);
                // Only gold packs and strenght.pack leave the store alive; for the others the
                // destroyed manager compares equal to null.
                Assert.Equal(id.StartsWith("gold") || id == "strenght.pack", store != null);
                // The canvas of a surviving store is destroyed so the next Open starts from a
                // fresh copy.
                if (store != null) UnityEngine.Object.Destroy(store.transform.parent.gameObject);
                Engine.Step();
            }
            // After all eight purchases, 30 dated rewards are recorded and the first special pack
            // is kept among the non-consumable purchases.
            Assert.Equal(30, data.RewardsByDates.Count);
            Assert.Contains("com.gg.special.1499", data.ComplitedNonConcumeblePurchases);
        }

        [Fact]
        public void Restore_HiddenOnGooglePlayAndAnswersNothingRestoredOnIos()
        {
            var prefabs = Prefabs();
            new GameObject("restoreFailed").transform.SetParent(prefabs);
            var checker = Make<InAppsGoldChecker>();
            Set(checker, "_prefubOnRestoreFailed", prefabs.Find("restoreFailed"));
            // On the default Android platform a new restore button deactivates itself.
            Assert.False(Make<RestoreProductsBtn>().gameObject.activeSelf);

            // On iPhone the button stays active, and pressing it with nothing to restore spawns a
            // clone of the restoreFailed prefab.
            Application.platform = RuntimePlatform.IPhonePlayer;
            var restore = Make<RestoreProductsBtn>();
            Engine.Step();
            restore.OnPointerUp(null);

            Assert.True(restore.gameObject.activeSelf);
            Assert.NotNull(GameObject.Find("restoreFailed(Clone)"));
        }

        [Fact]
        public void StarterPackBoughtInMenu_OpensStoreToGrantItAndHidesItsButtons()
        {
            StandardPurchasingModule.TestPaid = true;
            var prefab = StorePrefab();
            var checker = Make<InAppsGoldChecker>();
            Set(checker, "_prefub", prefab.transform.parent);
            IAPButton medium = null;
            var offer = Engine.Build(() =>
            {
                var hider = Make<StarterPackHider>();
                var low = new GameObject("low", typeof(Button), typeof(IAPButton)).GetComponent<IAPButton>();
                medium = new GameObject("medium", typeof(Button), typeof(IAPButton)).GetComponent<IAPButton>();
                low.productId = "com.lornemex.gg.start.pack.low";
                medium.productId = "com.lornemex.gg.start.pack.medium";
                // Only the low button's completion is wired to the checker, which opens the store
                // to grant the pack; both buttons sit in one pack for the hider.
                low.onPurchaseComplete.AddListener(checker.SpawnIapWindow);
                Set(hider, "starterPackItems", StarterPackItems(low, medium));
                return low;
            });
            // One step before buying lets the hider run its first update.
            Engine.Step();
            int gold = GameData.GetGameData().CurrentGold;

            offer.GetComponent<Button>().onClick.Invoke();
            Engine.Seconds(0.2f);

            Assert.Contains("com.lornemex.gg.start.pack.low", GameData.GetGameData().ComplitedNonConcumeblePurchases);
            Assert.Equal(gold + 3500, GameData.GetGameData().CurrentGold);
            // The store opened to grant the pack has closed again, and both buttons of the pack
            // are hidden.
            Assert.True(InAppsManager.Instance == null);
            Assert.False(offer.gameObject.activeSelf);
            Assert.False(medium.gameObject.activeSelf);
        }

        static object StarterPackItems(params IAPButton[] buttons)
        {
            // PackOfIAps is a private nested type; it is created through its nonpublic
            // constructor, given the buttons through its packOfIAps field and wrapped in a List of
            // its own type.
            var packType = typeof(StarterPackHider).GetNestedType("PackOfIAps", System.Reflection.BindingFlags.NonPublic);
            var pack = System.Activator.CreateInstance(packType, true);
            packType.GetField("packOfIAps").SetValue(pack, buttons.ToList());
            var list = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(packType));
            list.Add(pack);
            return list;
        }

        [Fact]
        public void DeficitGold_PicksTheSmallestPackThatCoversItElseTheBiggest()
        {
            var store = Open(StorePrefab());
            // A 4000 deficit is too much for gold1000, so gold5000 is the smallest covering pack;
            // 50000 exceeds every pack, so the biggest, gold10000, is picked.
            Assert.Equal("gold5000", store.GetProductIDByGold(4000));
            Assert.Equal("gold10000", store.GetProductIDByGold(50000));
        }
    }
}
