/*
 * Drives the game engine through scenarios that build RPG character data, spawn it into the scene
 * through SpawnerRPGObjects, run frames or simulated seconds, and then check scene objects,
 * interactions and RPG data. Most tests start from Fighter, which makes a human that carries a
 * one-hand weapon in the right hand. They use Held to find what a spawned character holds through
 * its hold interactions. Shared state such as InteractiveObject.GetAll, the static kill event and
 * the player HUD is read only after the engine has stepped. Engine.Exceptions is checked to catch
 * errors thrown during those frames.
 */
using System.Linq;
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
        /// <summary>
        /// Builds character data with the given fraction mask and health and an AILevelMask of 0,
        /// then asks it to carry weapon 4 of the oneHand type in the right hand. The result of
        /// TryCarryObject is not checked. Nothing exists in the scene until the data is passed to
        /// SpawnerRPGObjects.Spawn.
        /// </summary>
        static HumanCharacter Fighter(Vector3 position, int fraction, float health = 10, bool player = false)
        {
            var human = new HumanCharacter(position, Quaternion.identity, 1, health) { FractionMask = fraction, ControlledByPlayer = player, AILevelMask = 0 };
            human.ClosedOnHuman.TryCarryObject(CarringType.inRightHand, RPGObjectsAsset.Instance.GetWeapon(4, WeaponType.oneHand));
            return human;
        }

        /// <summary>
        /// Searches the character's active hold interactions for one where the character is the
        /// master and the taking type matches, and returns the held object if it is a T. Returns
        /// null when nothing matches, for example after that hold has been broken.
        /// </summary>
        static T Held<T>(InteractiveObject character, TakingTypes type) where T : InteractiveObject
        {
            return character.ActiveInteractions.OfType<HoldInteraction>().Where(h => h.MasterObject == character && h.TakingType == type)
                .Select(h => h.SubmissiveObject).OfType<T>().FirstOrDefault();
        }

        [Fact]
        public void Spawn_HumanFromRpgData_StandsDressedAndArmed()
        {
            // Cloth 2 is added to the data before spawning, so the human should come out wearing
            // it as well as holding the sword from Fighter.
            var data = Fighter(new Vector3(1, 0, 2), 1);
            data.ClosedOnHuman.TryCarryObject(CarringType.onBody, RPGObjectsAsset.Instance.GetCloth(2));
            var human = (Human)SpawnerRPGObjects.Spawn(data);
            // Two frames pass before position, parenting and renderer state are read.
            Engine.Frames(2);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal(new Vector3(1, 0, 2), human.ObjTransform.position);
            // The spawned transform maps back to the very same data object, and other tests rely
            // on this lookup to get from a scene object to its RPG data.
            Assert.Same(data, RPGGOTransformsManager.GetRPGGO(human.ObjTransform));
            var sword = Held<MeleeWeapon>(human, TakingTypes.inRightHand);
            Assert.NotNull(sword);
            Assert.Equal("RightHandPivot", sword.ObjTransform.parent.name);
            Assert.NotNull(Held<TPC_Controller.DZInteractiveObject.ClothArmor>(human, TakingTypes.onBody));
            // Wearing the cloth turns on the cloth renderer and puts on a helmet, and the undress
            // test checks that both are reversed.
            Assert.True(human.ObjTransform.Find("cloth").GetComponent<SkinnedMeshRenderer>().enabled);
            Assert.NotNull(human.ObjTransform.GetComponent<HelmetController>().CurrentHelmet);
            Assert.NotNull(human.ObjTransform.GetComponent<AIController>());
        }

        [Fact]
        public void Fight_TwoFractionsFightUntilOneDies_AndKillIsReported()
        {
            // The kill event is static. The handler keeps the last pair reported, so the wait
            // below ends at the first kill.
            HumanCharacter killer = null, killed = null;
            HumanAdapter.OnKillingHum += (source, hum) => { killer = source; killed = hum; };
            var a = Fighter(new Vector3(0, 0, 0), 1, 6);
            var b = Fighter(new Vector3(0, 0, 3), 2, 6);
            // b is turned 180 degrees about y so that it faces a, which stands 3 units behind it
            // at the origin.
            b.Orientation = Quaternion.Euler(0, 180, 0);
            SpawnerRPGObjects.Spawn(a);
            SpawnerRPGObjects.Spawn(b);
            // If no kill is reported within the 6000 limit, the failure message shows both health
            // values.
            Assert.True(Engine.RunUntil(() => killed != null, 6000), "a=" + a.CurrentHealth + " b=" + b.CurrentHealth);
            Assert.Empty(Engine.Exceptions);
            // The reported killer must be the survivor, and it must not be the same object as the
            // victim.
            Assert.True(killed.CurrentHealth <= 0);
            Assert.True(killer.CurrentHealth > 0);
            Assert.NotSame(killer, killed);
        }

        [Fact]
        public void Spawn_BeastFromProfileAndWeaponAtSpawnPoint()
        {
            // The data is built from a profile number alone, and spawning it must give a Beast
            // rather than a Human, with a body mesh and an AI controller.
            var beast = SpawnerRPGObjects.Spawn(new HumanCharacter(261) { FractionMask = 2 });
            Assert.IsType<Beast>(beast);
            Assert.NotNull(beast.ObjTransform.Find("body").GetComponent<SkinnedMeshRenderer>().sharedMesh);
            Assert.NotNull(beast.ObjTransform.GetComponent<AIController>());

            // The weapon point is set up through its private fields, and then Spawn is called
            // directly.
            var point = Make<WeaponSpawnPoint>();
            point.transform.position = new Vector3(5, 0, 5);
            Set(point, "_type", WeaponType.shield);
            Set(point, "_numMax", 9);
            point.Spawn();
            // Single only works if the shield is the only melee weapon in the scene, so this test
            // spawns no other weapon.
            var shield = InteractiveObject.GetAll().OfType<MeleeWeapon>().Single();
            Assert.Equal(new Vector3(5, 0, 5), shield.ObjTransform.position);
            // A shield blocks over 90 degrees, while the next test expects 40 for every other
            // weapon kind.
            Assert.Equal(90f, shield.BlockAngle);
            Assert.Equal(WeaponType.shield, ((Weapon)RPGGOTransformsManager.GetRPGGO(shield.ObjTransform)).Weapon_Type);

            // Destroying the game object and then stepping once must remove it from both the
            // transform-to-data map and the list of interactive objects.
            Object.Destroy(shield.ObjTransform.gameObject);
            Engine.Step();
            Assert.Null(RPGGOTransformsManager.GetRPGGO(shield.ObjTransform));
            Assert.DoesNotContain(shield, InteractiveObject.GetAll());
        }

        [Fact]
        public void EveryWeaponKindSpawnsWithItsGrip()
        {
            // Each weapon kind is spawned straight from its data, with no character holding it.
            foreach (WeaponType kind in new[] { WeaponType.Sword, WeaponType.Spear, WeaponType.Bow, WeaponType.Shield, WeaponType.BothHand, WeaponType.Fist })
            {
                var weapon = (MeleeWeapon)SpawnerRPGObjects.Spawn(RPGObjectsAsset.Instance.GetWeapon(0, kind));
                Assert.Equal(kind == WeaponType.Shield ? 90f : 40f, weapon.BlockAngle);
                // Going from transform to data and back must return the same transform.
                Assert.Same(weapon.ObjTransform, RPGGOTransformsManager.GetTransform(RPGGOTransformsManager.GetRPGGO(weapon.ObjTransform)));
            }
        }

        [Fact]
        public void Undress_TakesClothAndHelmetOffAndEndsArmorBlock()
        {
            var data = Fighter(Vector3.zero, 1);
            data.ClosedOnHuman.TryCarryObject(CarringType.onBody, RPGObjectsAsset.Instance.GetCloth(0));
            var human = SpawnerRPGObjects.Spawn(data);
            var cloth = Held<TPC_Controller.DZInteractiveObject.ClothArmor>(human, TakingTypes.onBody);
            // Wearing cloth adds a block interaction that uses the cloth itself, so armor works as
            // a block.
            Assert.Contains(human.ActiveInteractions, i => i is BlockInteraction && i.SubmissiveObject == cloth);

            // Breaking the hold is how the cloth is taken off, and one step lets the engine apply
            // the change.
            human.ActiveInteractions.OfType<HoldInteraction>().First(h => h.SubmissiveObject == cloth).Break();
            Engine.Step();
            Assert.False(human.ObjTransform.Find("cloth").GetComponent<SkinnedMeshRenderer>().enabled);
            Assert.Null(human.ObjTransform.GetComponent<HelmetController>().CurrentHelmet);
            Assert.DoesNotContain(human.ActiveInteractions, i => i is BlockInteraction);
            // Undressing also removes the on-body entry from the RPG data, so the scene and the
            // data agree.
            Assert.DoesNotContain(data.ClosedOnHuman.AllCarringObjects, c => c.UsedClosingType == CarringType.onBody);
        }

        [Fact]
        public void Block_IsRaisedWithTheStrongestWeaponStillHeld_AndNotWithoutOne()
        {
            var data = Fighter(Vector3.zero, 1);
            // The shield goes in the left hand, next to the sword from Fighter.
            data.ClosedOnHuman.TryCarryObject(CarringType.inLeftHand, RPGObjectsAsset.Instance.GetWeapon(0, WeaponType.shield));
            var human = (Human)SpawnerRPGObjects.Spawn(data);
            // The AI adapter is turned off so that only the test starts and stops actions.
            human.ObjTransform.GetComponent<AICharacterAdapter>().enabled = false;
            Engine.Step();
            var sword = Held<MeleeWeapon>(human, TakingTypes.inRightHand);
            var shield = Held<MeleeWeapon>(human, TakingTypes.inLeftHand);
            // release breaks the hold on the given weapon, which is how a character lets go of it.
            System.Action<MeleeWeapon> release = w => human.ActiveInteractions.OfType<HoldInteraction>().First(h => h.SubmissiveObject == w).Break();

            // Once the shield is released, the block must be raised with the sword, the only
            // weapon still held.
            release(shield);
            Engine.Step();
            human.Actions.Attacks.BlockStart.StartAction();
            Assert.Same(sword, human.ActiveInteractions.OfType<BlockInteraction>().Single().MeleeWeapon);
            Engine.Step();
            human.Actions.Attacks.BlockStop.StartAction();
            // After the block stops, the hold animation goes back to the one-hand sword pose.
            Assert.Equal((int)HoldAnimationTypes.oneHandSword, human.Data.HoldAnimationType);

            release(sword);
            Engine.Step();
            // With no weapon held, no block action is offered and the pose falls back to neutral.
            Assert.Null(human.Actions.Attacks.BlockStart);
            Assert.Equal((int)HoldAnimationTypes.neutral, human.Data.HoldAnimationType);
        }

        [Fact]
        public void AttacksOwnBlock_StopsAHitWithoutTheBlockReaction()
        {
            var human = (Human)SpawnerRPGObjects.Spawn(Fighter(Vector3.zero, 1));
            // The AI is turned off and two simulated seconds pass before the test starts the
            // attack itself.
            human.ObjTransform.GetComponent<AICharacterAdapter>().enabled = false;
            Engine.Seconds(2f);
            human.Actions.Attacks.AnyAttack.StartAction();
            // The attack must raise its own block interaction within the 100 limit.
            Assert.True(Engine.RunUntil(() => human.ActiveInteractions.OfType<BlockInteraction>().Any(), 100));
            // A hit of 0.1 is passed through that block, and the animation must stay on the attack
            // instead of switching to a block reaction.
            human.ActiveInteractions.OfType<BlockInteraction>().Single().RecalculateDamag(new DamageParameters(human, 0.1f, Vector3.back, Vector3.zero));
            Assert.Equal(TPC_Animator.AnimationType.attackBySwordToRight, human.Data.CurrentAnimationType);
        }

        [Fact]
        public void DressCloth_TrimsTheBodyUnderItsArea_AndUndressingGivesEveryVertexBack()
        {
            var human = SpawnerRPGObjects.Spawn(Fighter(Vector3.zero, 1)).ObjTransform;
            var body = human.Find("body").GetComponent<SkinnedMeshRenderer>();
            // The body mesh gets six vertices: three around height 1 and three around the origin.
            body.sharedMesh = new Mesh { vertices = new[] { new Vector3(0, 1, 0), new Vector3(0.2f, 1, 0), new Vector3(0, 1.2f, 0), Vector3.zero, Vector3.right, Vector3.down }, uv = new Vector2[6], boneWeights = new BoneWeight[6] };
            var cloth = new GameObject("Cloth");
            var renderer = new GameObject("cloth", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
            renderer.sharedMesh = new Mesh();
            renderer.transform.parent = cloth.transform;
            // An area object one unit up inside the cloth marks the part of the body to cut away.
            var area = Make<AreaForRemoveMeshPart>().transform;
            area.parent = cloth.transform;
            area.localPosition = Vector3.up;

            // After dressing and one second, three vertices are left, so only the three around
            // height 1, next to the area, were removed.
            CharacterBuilderStatic.DressCloth(human, renderer);
            Engine.Seconds(1f);
            Assert.Equal(3, body.sharedMesh.vertexCount);
            // Dressing with null takes the cloth off, and one step must bring all six vertices
            // back.
            CharacterBuilderStatic.DressCloth(human, null);
            Engine.Step();
            Assert.Empty(Engine.Exceptions);
            Assert.Equal(6, body.sharedMesh.vertexCount);
        }

        [Fact]
        public void Npc_WithoutWeapon_WalksToSwordAndTakesIt()
        {
            // Unlike Fighter, this data carries no weapon, which gives the NPC a reason to go and
            // fetch one.
            var data = new HumanCharacter(Vector3.zero, Quaternion.identity, 0, 10) { FractionMask = 1, AILevelMask = 0 };
            var npc = SpawnerRPGObjects.Spawn(data);
            var sword = RPGObjectsAsset.Instance.GetWeapon(0, WeaponType.oneHand);
            // The sword lies about 3.16 units away, the square root of 10, so the NPC has to walk
            // to reach it.
            sword.Position = new Vector3(1, 0, 3);
            SpawnerRPGObjects.Spawn(sword);

            Assert.True(Engine.RunUntil(() => Held<MeleeWeapon>(npc, TakingTypes.inRightHand) != null, 1500));
            Assert.Empty(Engine.Exceptions);
            // Moving more than one unit from the origin shows that the NPC walked to the sword.
            Assert.True(Vector3.Distance(npc.ObjTransform.position, Vector3.zero) > 1f);
            // Picking up also updates the RPG data: the sword records who carries it, and the NPC
            // lists it as carried in the right hand.
            Assert.Same(data, sword.CarredBy);
            Assert.Contains(data.ClosedOnHuman.AllCarringObjects, c => c.CarredRPGGameObject == sword && c.UsedClosingType == CarringType.inRightHand);
            Engine.Step();
            // One more step lets the attack action switch to the held sword's rightward attack.
            Assert.Equal(TPCActionAttack.AttackTypes.toRigth, ((TPCActionAttack)((IMover)npc).Actions.Attacks.AnyAttack).AttackType);
        }

        [Fact]
        public void Npc_AttackJobOnAnObjectWithoutCharacterData_WalksToIt()
        {
            var npc = SpawnerRPGObjects.Spawn(Fighter(Vector3.zero, 1));
            // With the AI adapter off, the job is set directly on the AIController. Its target is
            // a bare transform 6 units ahead, with no RPG data behind it.
            npc.ObjTransform.GetComponent<AICharacterAdapter>().enabled = false;
            var post = new GameObject("Post").transform;
            post.position = new Vector3(0, 0, 6);
            npc.ObjTransform.GetComponent<AIController>().ActiveJob = new AttackAIJob { Target = post };
            Engine.Seconds(2f);
            Assert.Empty(Engine.Exceptions);
            // After two seconds the NPC must have moved past z = 1 toward the post without
            // throwing.
            Assert.True(npc.ObjTransform.position.z > 1f);
        }

        [Fact]
        public void Damage_ReachesHealth_NotWhileUndead_AndDeathDownsTheCharacter()
        {
            HumanCharacter killed = null;
            HumanAdapter.OnKillingHum += (source, hum) => killed = hum;
            var attackerData = Fighter(Vector3.zero, 1);
            // The victim has 3 health, so one hit of 2 leaves 1 and a second hit would kill.
            var victimData = Fighter(new Vector3(0, 0, 1), 2, 3);
            var attacker = SpawnerRPGObjects.Spawn(attackerData);
            var victim = SpawnerRPGObjects.Spawn(victimData);
            var hit = new DamageParameters(attacker, 2f, Vector3.forward, Vector3.zero);

            // OnDamage is called directly, so the hit lands at once without any weapon contact.
            TPCGlobalEventSystem.OnDamage(hit, victim);
            Assert.Equal(1f, victimData.CurrentHealth);
            // With UndeadDelay set to 0.5, a second hit straight away is ignored and health stays
            // at 1.
            victim.ObjTransform.GetComponent<HumanAdapter>().UndeadDelay = 0.5f;
            TPCGlobalEventSystem.OnDamage(hit, victim);
            Assert.Equal(1f, victimData.CurrentHealth);
            // After 0.6 seconds, which is past the 0.5 delay, the third hit takes health from 1 to
            // zero or below and kills the victim.
            Engine.Seconds(0.6f);
            TPCGlobalEventSystem.OnDamage(hit, victim);

            Assert.Same(victimData, killed);
            // Death sets the ragdoll to dead and clears IsAlive, and a few frames later the move
            // and attack actions are gone.
            var data = ((ITpcDataContainer)victim).Data;
            Assert.Equal(DataTPC.RagdollState.dead, data.CurrentRagdollState);
            Assert.False(data.AbilityActiveData.IsAlive);
            Engine.Frames(3);
            Assert.Null(((IMover)victim).Actions.Moving.Move);
            Assert.Null(((IMover)victim).Actions.Attacks.AnyAttack);

            // Restoring health and starting RagdollToStand brings the character back: it is alive
            // again and has a move action.
            victimData.CurrentHealth = victimData.MaxHealth;
            ((IMover)victim).Actions.Moving.RagdollToStand.StartAction();
            Engine.Frames(3);
            Assert.True(data.AbilityActiveData.IsAlive);
            Assert.NotNull(((IMover)victim).Actions.Moving.Move);
        }

        [Fact]
        public void Character_RefillsEnduranceInBurstsOverTime()
        {
            var data = Fighter(Vector3.zero, 1);
            SpawnerRPGObjects.Spawn(data);
            // Endurance is dropped to 2, and after 13 seconds it must be full again.
            data.CurrentEndurence = 2;
            Engine.Seconds(13f);
            Assert.Equal(data.MaxEndurence, data.CurrentEndurence);
            // Satiety falls slowly over the same time and ends between 9.8 and 9.95.
            Assert.InRange(data.CurrentSatiety, 9.8f, 9.95f);
            // Setting satiety to -1 stores 0, and health, which was 10 from Fighter, reads 9 right
            // after the set, with no frame run in between.
            data.CurrentSatiety = -1;
            Assert.Equal(0f, data.CurrentSatiety);
            Assert.Equal(9f, data.CurrentHealth);
        }

        [Fact]
        public void PlayerHud_FollowsHealthStaminaAndTheNearestEnemy()
        {
            var player = Fighter(Vector3.zero, 1, 10, true);
            var enemy = Fighter(new Vector3(0, 0, 2), 2, 8);
            SpawnerRPGObjects.Spawn(player);
            var enemyObj = SpawnerRPGObjects.Spawn(enemy);
            // The enemy's AI is off, so it stays 2 units ahead as the nearest enemy.
            enemyObj.ObjTransform.GetComponent<AICharacterAdapter>().enabled = false;
            var health = Make<UnityEngine.UI.Image>("health").gameObject.AddComponent<HealthBar>();
            var target = Make<UnityEngine.UI.Image>("target").gameObject.AddComponent<TargetHealthBar>();
            var frame = Make<UnityEngine.UI.Image>("frame");
            // The target bar shows and hides the frame image it is given through _imagesHideble.
            Set(target, "_imagesHideble", new[] { frame });
            var stamina = Make<StaminaBar>();
            stamina.ImageNormal = Make<UnityEngine.UI.Image>();
            stamina.ImagePrediction = Make<UnityEngine.UI.Image>();

            // After 60 frames the bars show health 4 of 10 as 0.4, endurance 5 as 0.5 of its
            // maximum, and the enemy's 2 of 8 as 0.25.
            player.CurrentHealth = 4;
            enemy.CurrentHealth = 2;
            player.CurrentEndurence = 5;
            Engine.Frames(60);
            Assert.Equal(0.4f, health.GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
            Assert.Equal(0.5f, stamina.ImageNormal.fillAmount, 3);
            // The nearest enemy becomes the player's look target.
            Assert.Same(enemyObj.ObjTransform, TPCStaticActionListner.TPCTransform.GetComponent<UserController>().LookTarget);
            Assert.Equal(0.25f, target.GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
            Assert.True(frame.enabled);

            // Killing the enemy clears the look target and hides the frame within three frames.
            enemy.CurrentHealth = 0;
            Engine.Frames(3);
            Assert.Null(TPCStaticActionListner.TPCTransform.GetComponent<UserController>().LookTarget);
            Assert.False(frame.enabled);
        }

        [Fact]
        public void TapOnAnEnemy_MakesItTheLookTarget_TapOnTheSkySelectsNone()
        {
            // A main camera sits in a rig, 2 units up and 4 back, so that world points can be
            // turned into screen taps.
            var camera = new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" }.GetComponent<Camera>();
            camera.transform.parent = new GameObject("CameraRig").transform;
            camera.transform.localPosition = new Vector3(0, 2, -4);
            // The player stands at x = 40, with one enemy 3 units to each side and 6 ahead.
            SpawnerRPGObjects.Spawn(Fighter(new Vector3(40, 0, 0), 1, 10, true));
            var left = SpawnerRPGObjects.Spawn(Fighter(new Vector3(37, 0, 6), 2)).ObjTransform;
            var right = SpawnerRPGObjects.Spawn(Fighter(new Vector3(43, 0, 6), 2)).ObjTransform;
            var taps = Make<SetLookTargetByClick>();
            Engine.Step();
            var user = TPCStaticActionListner.TPCTransform.GetComponent<UserController>();
            // The look target is cleared so that the first tap starts with nothing selected.
            user.LookTarget = null;
            // tap sends a pointer down and then a pointer up at the same screen point, as a click
            // does.
            System.Action<Vector3> tap = screen =>
            {
                var data = new UnityEngine.EventSystems.PointerEventData(null) { position = screen };
                taps.OnPointerDown(data);
                taps.OnPointerUp(data);
            };

            // A tap at the top middle of the screen hits nothing and leaves no target.
            tap(new Vector3(Screen.width / 2f, Screen.height - 1));
            Assert.Null(user.LookTarget);
            // A tap one unit above an enemy's feet selects that enemy, and a later tap replaces
            // the earlier choice.
            tap(camera.WorldToScreenPoint(right.position + Vector3.up));
            Assert.Same(right, user.LookTarget);
            tap(camera.WorldToScreenPoint(left.position + Vector3.up));
            Assert.Same(left, user.LookTarget);
        }

        [Fact]
        public void SpawnPoints_PlaceTheirFractionsAndWeapons()
        {
            // Both points are set up inside Engine.Build, and the scene is checked one step later.
            var point = Engine.Build(() =>
            {
                var p = Make<SpawnPoint>();
                Set(p, "_fraction", 2);
                p.transform.position = new Vector3(20, 0, 0);
                var weapons = Make<WeaponCreatorPoint>();
                Set(weapons, "_type", WeaponType.twoHand);
                Set(weapons, "_numMax", 1);
                weapons.transform.position = new Vector3(-20, 0, 0);
                return p;
            });
            Engine.Step();
            var humans = InteractiveObject.GetAll().OfType<Human>().ToArray();
            // The fraction 2 point at x = 20 must give two humans, both of fraction 2 and both
            // within 5 units of the point.
            Assert.Equal(2, humans.Length);
            Assert.All(humans, h => Assert.Equal(2, ((HumanCharacter)RPGGOTransformsManager.GetRPGGO(h.ObjTransform)).FractionMask));
            Assert.All(humans, h => Assert.True(Vector3.Distance(point.transform.position, h.ObjTransform.position) < 5f));
            // The weapon point places a two-hand weapon exactly at its own position, x = -20.
            var twoHand = InteractiveObject.GetAll().OfType<MeleeWeapon>().Single(w => w.ObjTransform.position == new Vector3(-20, 0, 0));
            Assert.Equal(WeaponType.twoHand, ((Weapon)RPGGOTransformsManager.GetRPGGO(twoHand.ObjTransform)).Weapon_Type);
        }

        [Fact]
        public void MenuCharacter_TurnsBackToTheFrontWhenLeftAlone()
        {
            // With MainCharacterRotater in the scene, a player turned 90 degrees must turn back to
            // face the front, within one degree, in two seconds.
            var player = SpawnerRPGObjects.Spawn(Fighter(Vector3.zero, 1, 10, true));
            Make<MainCharacterRotater>();
            Engine.Step();
            player.ObjTransform.rotation = Quaternion.Euler(0, 90, 0);
            Engine.Seconds(2f);
            Assert.True(Quaternion.Angle(Quaternion.identity, player.ObjTransform.rotation) < 1f);
        }
    }
}
