/*
 * Links a scene character's interactive object to its HumanCharacter RPG object. Setting
 * HumanRpgObject registers the transform, adds a player or AI controller pair if neither
 * controller exists, and spawns and equips what the RPG object carries. From then on, the add and
 * remove interaction events keep the carried items in step with what the character holds, and the
 * global damage event is passed to SetDamage. If the property is set before Awake has run, _tpc is
 * still null and no items are equipped.
 */
using System;
using System.Linq;
using DZ_RPG_Engine;
using TPC_Controller;
using TPC_Controller.AI;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace AdapterRPGtoTPC
{
    /// <summary>
    /// Joins a spawned character (on its TPC object) to its RPG object: registers it, gives it the
    /// player's or the AI's controller, dresses and arms it with what the RPG object carries, keeps
    /// what it takes or drops in the RPG object, applies the damage it takes (none while UndeadDelay
    /// runs after a revive) and its regeneration, and raises OnKillingHum(killer, killed) on a death; a destroyed character leaves the interactive-object world.
    /// </summary>
    public class HumanAdapter : MonoBehaviour
    {
        /// <summary>
        /// The killer is null when the damage source's transform is not registered as a
        /// HumanCharacter.
        /// </summary>
        public static event Action<HumanCharacter, HumanCharacter> OnKillingHum;

        private HumanCharacter _humanRpgObject;
        private InteractiveObject _tpc;
        /// <summary>
        /// Seconds left in which damage is ignored; Update lowers it by the frame time.
        /// </summary>
        private float _undeadDelay;

        public float UndeadDelay
        {
            get { return _undeadDelay; }
            set { _undeadDelay = value; }
        }

        public HumanCharacter HumanRpgObject
        {
            get { return _humanRpgObject; }
            set
            {
                _humanRpgObject = value;
                RPGGOTransformsManager.Add(transform, value);
                // Checking both controllers means that setting the RPG object again keeps the
                // existing controller instead of adding a second one.
                if (GetComponent<UserController>() == null && GetComponent<AIController>() == null)
                {
                    if (value.ControlledByPlayer)
                    {
                        gameObject.AddComponent<UserController>();
                        gameObject.AddComponent<UserCharacterAdapter>();
                    }
                    else
                    {
                        gameObject.AddComponent<AIController>();
                        gameObject.AddComponent<AICharacterAdapter>();
                    }
                }
                TakeCarredObjects();
            }
        }

        private void Awake()
        {
            _tpc = InteractiveObject.Get(transform);
            _tpc.OnAddActiveInteraction += OnAddInteraction;
            _tpc.OnRemoveActiveInteraction += OnRemoveInteraction;
            // This is a static event, so it must be unsubscribed in OnDestroy, or the destroyed
            // adapter would still be called.
            TPCGlobalEventSystem.OnDamage += OnDamage;
        }

        private void OnDestroy()
        {
            _tpc.OnAddActiveInteraction -= OnAddInteraction;
            _tpc.OnRemoveActiveInteraction -= OnRemoveInteraction;
            TPCGlobalEventSystem.OnDamage -= OnDamage;
            RPGGOTransformsManager.Remove(transform);
            _tpc.Destroy();
        }

        private void Update()
        {
            if (_undeadDelay > 0)
                _undeadDelay -= Time.deltaTime;
            if (_humanRpgObject != null)
                _humanRpgObject.Update(Time.deltaTime);
        }

        private void TakeCarredObjects()
        {
            ITaker taker = _tpc as ITaker;
            if (taker == null)
                return;
            // What stood for another RPG object's things (the menu character after a reload of the save) goes.
            foreach (Interaction interaction in _tpc.ActiveInteractions.ToArray())
            {
                RPGGameObject held = GetHeldRPGGO(interaction);
                if (held != null && held.CarredBy != _humanRpgObject)
                {
                    interaction.Break();
                    Destroy(interaction.SubmissiveObject.ObjTransform.gameObject);
                }
            }
            foreach (CarredObject carred in _humanRpgObject.ClosedOnHuman.AllCarringObjects.ToArray())
            {
                // The IsHeld check keeps a second assignment of the RPG object from spawning items
                // the character already holds.
                if (IsHeld(carred.CarredRPGGameObject))
                    continue;
                carred.CarredRPGGameObject.Position = transform.position;
                TakebleObject item = SpawnerRPGObjects.Spawn(carred.CarredRPGGameObject) as TakebleObject;
                // Cloth armor is attached with a neutral body hold; other items are taken into the
                // slot cast from CarringType, whose numbers match TakingTypes.
                if (item is TPC_Controller.DZInteractiveObject.ClothArmor)
                    new HoldInteraction(TakingTypes.onBody, _tpc, item, HoldAnimationTypes.neutral).Start();
                else
                    item.StartTakeInteraction(taker, (TakingTypes)carred.UsedClosingType, true);
            }
        }

        private bool IsHeld(RPGGameObject rpgGameObject)
        {
            foreach (Interaction interaction in _tpc.ActiveInteractions)
            {
                if (GetHeldRPGGO(interaction) == rpgGameObject)
                    return true;
            }
            return false;
        }

        private RPGGameObject GetHeldRPGGO(Interaction interaction)
        {
            // Only hold interactions this character leads, and only once the RPG object is set,
            // map to an RPG object; everything else yields null and the handlers ignore it.
            if (_humanRpgObject == null || !(interaction is HoldInteraction) || interaction.MasterObject != _tpc)
                return null;
            return RPGGOTransformsManager.GetRPGGO(interaction.SubmissiveObject.ObjTransform);
        }

        private void OnAddInteraction(Interaction interaction)
        {
            RPGGameObject held = GetHeldRPGGO(interaction);
            // Items this RPG object already carries, such as those spawned by TakeCarredObjects,
            // are skipped so they are not carried twice.
            if (held != null && held.CarredBy != _humanRpgObject)
                _humanRpgObject.ClosedOnHuman.TryCarryObject((CarringType)((HoldInteraction)interaction).TakingType, held);
        }

        private void OnRemoveInteraction(Interaction interaction)
        {
            RPGGameObject held = GetHeldRPGGO(interaction);
            if (held != null)
                _humanRpgObject.ClosedOnHuman.Breake(held);
        }

        private void OnDamage(DamageParameters damage, InteractiveObject damaged)
        {
            // Skips damage to other characters, damage before the RPG object is set, damage to a
            // dead character and damage during UndeadDelay; the dead check lets the death branch
            // below run once per death.
            if (damaged != _tpc || _humanRpgObject == null || _humanRpgObject.CurrentHealth <= 0 || _undeadDelay > 0)
                return;
            HumanCharacter source = RPGGOTransformsManager.GetRPGGO(damage.Source.ObjTransform) as HumanCharacter;
            // The angle is measured against the back direction: a hit whose vector points straight
            // against the facing gives 0 degrees, and one along the facing gives 180.
            _humanRpgObject.SetDamage(source, damage.ValueDamag, Vector3.Angle(damage.Vector, -transform.forward));
            if (_humanRpgObject.CurrentHealth > 0)
                return;
            IMover mover = _tpc as IMover;
            if (mover != null && mover.Actions.Moving.RagdollToDead != null)
                mover.Actions.Moving.RagdollToDead.StartAction();
            if (OnKillingHum != null)
                OnKillingHum(source, _humanRpgObject);
        }
    }
}
