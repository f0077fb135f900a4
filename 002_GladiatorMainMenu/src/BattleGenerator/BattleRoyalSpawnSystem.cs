/*
 * Sets up and referees a single-player battle-royal round in the scene. On Start, and only when
 * the current battle is BattleRoyal, it resets the frag count and sets the enemy count to all
 * warriors but one. It then spawns weapons at every WeaponSpawnPoint, spawns each warrior at a
 * spawn point, and starts listening for kills. Spawned warriors are tracked in a dictionary keyed
 * by their scene transform. The kill handler uses it to count survivors and ends the battle
 * through StaticBattleGenerator.Finish: a loss when the player dies, a win when one warrior is
 * left.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DZ_RPG_Engine;
using TPC_Controller;

namespace BattleGenerator
{
    public class BattleRoyalSpawnSystem : MonoBehaviour
    {
        /// <summary>
        /// Parent whose children are the warrior spawn points, addressed by child index; it needs
        /// at least as many children as there are warriors.
        /// </summary>
        [SerializeField]
        private Transform spawnPoints;

        [SerializeField]
        private Transform weaponSpawnPoints;

        /// <summary>
        /// Each spawned warrior gets the next value, starting at 1, as its FractionMask.
        /// </summary>
        private int _fractionIndex = 1;

        /// <summary>
        /// Index of the next warrior to spawn. SpawnCharacter advances it, and the kill handler
        /// compares it with the warrior count to know spawning is complete.
        /// </summary>
        private int _warriorIndex;

        private const float _spawnMinimumDistance = 10f;

        private Dictionary<Transform, HumanCharacter> _spawnedWariors = new Dictionary<Transform, HumanCharacter>();

        /// <summary>
        /// Random offset that rotates which spawn point each warrior gets.
        /// </summary>
        private int randomAddition;

        void Start()
        {
            if (StaticBattleGenerator.CurrentBattleParams.Type == BattleStartParamsType.BattleRoyal)
            {
                StaticBattleGenerator.CurrentFragsCount = 0;
                StaticBattleGenerator.CurrentEnemiesCount = (StaticBattleGenerator.CurrentBattleParams as BattleSPDeathMatch).Warriors.Length - 1;
                SpawnAll();
                // OnDestroy unsubscribes, so the static event stops calling into this component
                // once it is gone.
                AdapterRPGtoTPC.HumanAdapter.OnKillingHum += OnHumKilling;
            }
        }

        void OnDestroy()
        {
            AdapterRPGtoTPC.HumanAdapter.OnKillingHum -= OnHumKilling;
        }

        private void SpawnAll()
        {
            SpawnWeapon();
            SpawnCharacters();
        }

        private void SpawnCharacters()
        {
            int warriorsLength = (StaticBattleGenerator.CurrentBattleParams as BattleSPDeathMatch).Warriors.Length;
            // With 4 warriors and an offset of 2, warriors 0, 1, 2 and 3 go to spawn points 2, 3,
            // 0 and 1. Each point is used once, and the assignment varies between rounds.
            randomAddition = UnityEngine.Random.Range(0, warriorsLength);

            // The warrior passed is selected by _warriorIndex, which SpawnCharacter increments
            // once per pass, so each warrior is spawned once and in order.
            for (int i = 0; i < (StaticBattleGenerator.CurrentBattleParams as BattleSPDeathMatch).Warriors.Length; i++)
            {
                SpawnCharacter(
                    (StaticBattleGenerator.CurrentBattleParams as BattleSPDeathMatch).Warriors[_warriorIndex], (_warriorIndex + randomAddition) % warriorsLength);
            }
        }

        private void SpawnCharacter(HumanCharacter humChar, int index)
        {
            Transform spawnPoint = spawnPoints.GetChild(index);
            humChar.FractionMask = _fractionIndex;
            _fractionIndex++;
            humChar.Position = spawnPoint.position;
            humChar.Orientation = spawnPoint.rotation;
            // Every warrior starts at full health and endurance, and its AI mask is reset to 0 and
            // then built from the seven AILevel values below.
            humChar.CurrentHealth = humChar.MaxHealth;
            humChar.CurrentEndurence = humChar.MaxEndurence;
            humChar.AILevelMask = 0;
            humChar.AILevelMask += (int) AILevel.Push;
            humChar.AILevelMask += (int) AILevel.Evasion;
            humChar.AILevelMask += (int) AILevel.Mediatorr;
            humChar.AILevelMask += (int) AILevel.Observer;
            humChar.AILevelMask += (int) AILevel.Runaway;
            humChar.AILevelMask += (int) AILevel.Nano_Evasion;
            humChar.AILevelMask += (int) AILevel.Attack;

            // OnHumKilling later removes entries using the transform it gets from
            // RPGGOTransformsManager.GetTransform.
            TPC_Controller.DZInteractiveObject.InteractiveObject spawnedHumObj=AdapterRPGtoTPC.SpawnerRPGObjects.Spawn(humChar);
            _spawnedWariors.Add(spawnedHumObj.ObjTransform, humChar);
            _warriorIndex++;
        }

        private void SpawnWeapon()
        {
            foreach (WeaponSpawnPoint wSp in weaponSpawnPoints.GetComponentsInChildren<WeaponSpawnPoint>())
            {
                wSp.Spawn();
            }
        }

        /// <summary>
        /// Returns false when any spawned warrior stands closer than 10 units to the point;
        /// otherwise, including when none are spawned, it returns true.
        /// </summary>
        private bool IsAcceptableSpawnPoint(Transform spawnPoint)
        {
            foreach (KeyValuePair<Transform, HumanCharacter> element in _spawnedWariors)
            {
                if (Vector3.Distance(element.Key.position, spawnPoint.position) < _spawnMinimumDistance)
                {
                    return false;
                }
            }
            return true;
        }

        private void OnHumKilling(HumanCharacter source, HumanCharacter hum)
        {
            Transform tr = AdapterRPGtoTPC.RPGGOTransformsManager.GetTransform(hum);
            // A character with no scene transform is ignored.
            if (tr == null)
                return;

            // The player's death ends the round as a loss before any bookkeeping, so the player's
            // own entry is never removed here.
            if (hum.ControlledByPlayer)
            {
                StaticBattleGenerator.Finish(new BattleResult(StaticBattleGenerator.CurrentBattleParams, false, StaticBattleGenerator.CurrentFragsCount));
                return;
            }

            _spawnedWariors.Remove(tr);
            StaticBattleGenerator.CurrentEnemiesCount--;


            // Only kills made by the player count as frags; enemy-on-enemy kills still lower the
            // enemy count.
            if (source.ControlledByPlayer)
                StaticBattleGenerator.CurrentFragsCount++;

            // A win needs all warriors spawned and exactly one tracked entry left. Since this
            // handler never removes the player's entry, that survivor is the player when the
            // player is among the spawned warriors. With 5 warriors, the fourth enemy death leaves
            // a Count of 1 and ends the round.
            if ((_spawnedWariors.Count == 1) && 
                (StaticBattleGenerator.CurrentBattleParams.Type == BattleStartParamsType.BattleRoyal) &&
                (_warriorIndex >= (StaticBattleGenerator.CurrentBattleParams as BattleSPDeathMatch).Warriors.Length))
            {
                StaticBattleGenerator.Finish(new BattleResult(StaticBattleGenerator.CurrentBattleParams, true, StaticBattleGenerator.CurrentFragsCount));
            }
        }
    }
}
