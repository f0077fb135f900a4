using System.Collections;
using System.Linq;
using System.Reflection;
using AdapterRPGtoTPC;
using DZ_RPG_Engine;
using TPC_Controller;
using TPC_Controller.AI;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs 19-25: RPG objects in the scene, the character controller, interactions, damage, AI, player HUD.
    public class RpgTests : EngineTest
    {
        const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public RpgTests()
        {
            // A fresh start of the program for the statics of the interactive-object world and the adapters.
            var io = typeof(InteractiveObject);
            io.GetField("OnInteractiveObjectCreated").SetValue(null, null);
            io.GetField("OnInteractiveObjectDestroyed").SetValue(null, null);
            ((IDictionary)io.GetField("_allIntrObjs", Statics).GetValue(null)).Clear();
            var init = io.Assembly.GetType("TPC_Controller.DZInteractiveObject.Initializer");
            init.GetField("_initCompleted", Statics).SetValue(null, false);
            init.GetField("_updater", Statics).SetValue(null, null);
            ((IList)init.GetField("_allObjects", Statics).GetValue(null)).Clear();
            ((IDictionary)typeof(RPGGOTransformsManager).GetField("_rpgObjects", Statics).GetValue(null)).Clear();
            typeof(HumanAdapter).GetField("OnKillingHum", Statics).SetValue(null, null);
            TPCGlobalEventSystem.OnDamage = null;
            TPCStaticActionListner.TPCHuman = null;
        }

        static HumanCharacter Fighter(Vector3 position, int fraction, float health = 10, bool player = false)
        {
            var human = new HumanCharacter(position, Quaternion.identity, 1, health) { FractionMask = fraction, ControlledByPlayer = player, AILevelMask = 0 };
            human.ClosedOnHuman.TryCarryObject(CarringType.inRightHand, RPGObjectsAsset.Instance.GetWeapon(4, WeaponType.oneHand));
            return human;
        }

        static T Held<T>(InteractiveObject character, TakingTypes type) where T : InteractiveObject
        {
            return character.ActiveInteractions.OfType<HoldInteraction>().Where(h => h.MasterObject == character && h.TakingType == type)
                .Select(h => h.SubmissiveObject).OfType<T>().FirstOrDefault();
        }

        [Fact]
        public void Spawn_HumanFromRpgData_StandsDressedAndArmed()
        {
            var data = Fighter(new Vector3(1, 0, 2), 1);
            data.ClosedOnHuman.TryCarryObject(CarringType.onBody, RPGObjectsAsset.Instance.GetCloth(2));
            var human = (Human)SpawnerRPGObjects.Spawn(data);
            Engine.Frames(2);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal(new Vector3(1, 0, 2), human.ObjTransform.position);
            Assert.Same(data, RPGGOTransformsManager.GetRPGGO(human.ObjTransform));
            var sword = Held<MeleeWeapon>(human, TakingTypes.inRightHand);
            Assert.NotNull(sword);
            Assert.Equal("RightHandPivot", sword.ObjTransform.parent.name);
            Assert.NotNull(Held<TPC_Controller.DZInteractiveObject.ClothArmor>(human, TakingTypes.onBody));
            Assert.True(human.ObjTransform.Find("cloth").GetComponent<SkinnedMeshRenderer>().enabled);
            Assert.NotNull(human.ObjTransform.GetComponent<HelmetController>().CurrentHelmet);
            Assert.NotNull(human.ObjTransform.GetComponent<AIController>());
        }
    }
}
