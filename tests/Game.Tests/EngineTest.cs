/*
 * Base for every test class in these files. The constructor resets the engine and points
 * persistentDataPath at a temp folder unique to the instance. It then seeds Random with 7 and
 * clears player-data and game statics. Dispose resets the engine again and deletes that folder.
 * ResetGame and ResetPlayerData are also callable in the middle of a test to imitate a restart.
 * Make and Set create components and fill serialized fields. Parallel runs are switched off for
 * the assembly because all of this is shared static state.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts on a fresh engine stand-in with its own save folder.
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets a new GUID and its
        /// own save folder.
        /// </summary>
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Engine.Reset();
            Application.persistentDataPath = DataPath;
            // A fixed seed makes random-driven code produce the same sequence on every run.
            UnityEngine.Random.InitState(7);
            ResetPlayerData();
            ResetGame();
        }

        // What a new start of the program has: no singletons, no subscribers, no cached saves.
        protected static void ResetGame()
        {
            // DeclaredOnly makes each type report only its own statics, so the loop over all types
            // visits every field once.
            const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var type in typeof(GameData).Assembly.GetTypes())
                foreach (var f in type.GetFields(all))
                    if (!f.IsInitOnly && !f.IsLiteral && (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) && !type.ContainsGenericParameters)
                        f.SetValue(null, null);
            typeof(GameData).GetField("_instance", all).SetValue(null, null);
            foreach (var f in typeof(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager).GetFields(all))
                ((System.Collections.IDictionary)f.GetValue(null)).Clear();
            // Statics that must start at a particular value are set explicitly: the BattleAlfa
            // scene, gold -1 and an empty window stack.
            typeof(SceneSwitcher).GetField("_sceneToSwitchTo", all).SetValue(null, global::Scene.BattleAlfa);
            typeof(CurrentGoldShower).GetField("_currentGold", all).SetValue(null, -1);
            typeof(GladiatorMainMenu.MainMenuManager).GetField("_windowPrefubsStack", all).SetValue(null, new System.Collections.Generic.Stack<RectTransform>());
            // The fresh instance, built through a possibly non-public constructor, supplies
            // default field values. These are copied field by field onto the existing Instance, so
            // holders of that reference see the reset state.
            var fresh = Activator.CreateInstance(typeof(CloudSaver), true);
            foreach (var f in typeof(CloudSaver).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(CloudSaver.Instance, f.GetValue(fresh));
            typeof(CloudSaver).GetProperty("PlayFabId").SetValue(null, null);
            // The interactive-object world, the RPG object registry and the time-scale wishes.
            var io = typeof(TPC_Controller.DZInteractiveObject.InteractiveObject);
            ((IDictionary)io.GetField("_allIntrObjs", all).GetValue(null)).Clear();
            // The type is looked up by its full name through the interactive-object assembly.
            var init = io.Assembly.GetType("TPC_Controller.DZInteractiveObject.Initializer");
            init.GetField("_initCompleted", all).SetValue(null, false);
            ((IList)init.GetField("_allObjects", all).GetValue(null)).Clear();
            ((IDictionary)typeof(AdapterRPGtoTPC.RPGGOTransformsManager).GetField("_rpgObjects", all).GetValue(null)).Clear();
            ((IList)typeof(DZTimeScale.TimeScaleManager).GetField("_limits", all).GetValue(null)).Clear();
            TPC_Controller.TPCStaticActionListner.TPCHuman = null;
        }

        // A fresh start of the program for the data layer's static state.
        protected static void ResetPlayerData()
        {
            var pdm = typeof(Game.Framework.Systems.PlayerDataManager);
            foreach (var name in new[] { "currentAccountModel", "currentUser", "GetServerTime", "availableTournament", "availableArenaModel", "allAvailableTournaments", "enemyTournamentUserProfiles", "IsDataLoaded" })
            {
                var f = pdm.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                // Bools become false. Generic types whose name starts with "List", and any type
                // whose name starts with "Available", get a new instance; everything else becomes
                // null. The && binds tighter than ||, so a List<T> field gets an empty list and
                // IsDataLoaded gets false.
                f.SetValue(null, f.FieldType == typeof(bool) ? false : f.FieldType.IsGenericType && f.FieldType.Name.StartsWith("List") || f.FieldType.Name.StartsWith("Available") ? Activator.CreateInstance(f.FieldType) : null);
            }
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            GeoLookupStandIn.Stop();
            // DirectoryNotFoundException derives from IOException, so a test that never wrote to
            // its folder still tears down without error.
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }

        protected static T Make<T>(string name = null) where T : Component
        {
            // The object takes the type's name unless a name is given.
            return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
        }

        // Sets a serialized field as the inspector does, private ones of base classes included.
        protected static void Set(object target, string field, object value)
        {
            Host.Scenes.Set(target, field, value);
        }
    }
}
