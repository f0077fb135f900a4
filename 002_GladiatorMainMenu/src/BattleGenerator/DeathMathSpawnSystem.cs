/*
 * Runs a free-for-all match in which each warrior gets its own fraction and appears at a random
 * child spawn point at least 10 units from every tracked warrior. The first warrior is spawned in
 * Start and the rest one at a time by TrySpawn. TrySpawn runs once a second, with a chance that
 * falls as more warriors are tracked. Kills reported by HumanAdapter.OnKillingHum count frags and
 * enemies. The player's death either offers a revive or ends the battle as a loss, and the match
 * is won once the last warrior has been spawned and only one tracked warrior remains.
 */
using System.Collections.Generic;
using AdapterRPGtoTPC;
using DZ_RPG_Engine;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace BattleGenerator
{
	public class DeathMathSpawnSystem : MonoBehaviour
	{
		public GameObject	ReviveDialogPrefab;

		private int			_fractionIndex = 1;
		/// <summary>
		/// Index of the next entry in Warriors to spawn; it advances only when a spawn succeeds.
		/// </summary>
		private int			_warriorIndex;
		private Dictionary<Transform, HumanCharacter>	_spawnedWariors = new Dictionary<Transform, HumanCharacter>();
		private const float	_spawnMinimumDistance = 10f;

		void	Start()
		{
			if (StaticBattleGenerator.CurrentBattleParams.Type == BattleStartParamsType.DeathMatch)
			{
				SpawnCharacterInRandomPoint((StaticBattleGenerator.CurrentBattleParams as BattleSPDeathMatch).Warriors[0]);
				StaticBattleGenerator.CurrentFragsCount = 0;
				// Every warrior except the first counts as an enemy.
				StaticBattleGenerator.CurrentEnemiesCount = (StaticBattleGenerator.CurrentBattleParams as BattleSPDeathMatch).Warriors.Length - 1;
				// The first TrySpawn comes after 2 seconds, then one every second.
				InvokeRepeating("TrySpawn", 2f, 1f);
				HumanAdapter.OnKillingHum += OnHumKilling;
			}
		}

		void	OnDestroy()
		{
			HumanAdapter.OnKillingHum -= OnHumKilling;
		}

		void	ShowReviveDialog()
		{
			Instantiate(ReviveDialogPrefab);
		}

		void	OnHumKilling(HumanCharacter source, HumanCharacter hum)
		{
			Transform humTransform = RPGGOTransformsManager.GetTransform(hum);
			if (humTransform == null)
			{
				return;
			}

			// The early return keeps the player's transform in _spawnedWariors.
			if (hum.ControlledByPlayer)
			{
				// With GameProgress above 0, a revive dialog appears after one second and the
				// battle continues.
				if (StaticBattleGenerator.CurrentBattleParams.ResultHandler.GameProgress > 0)
				{
					Invoke("ShowReviveDialog", 1f);
				}
				else
				{
					GameData.Unload();

					// The glory penalty applies only when GameProgress is exactly 0; glory and
					// gold are then clamped at zero.
					if (StaticBattleGenerator.CurrentBattleParams.ResultHandler.GameProgress == 0)
					{
						DMSettings.OnFail();
						GameData.GetGameData().CurrentArenaGlory -= DMSettings.CurrentGloryPenalty;
						if (GameData.GetGameData().CurrentArenaGlory < 0)
							GameData.GetGameData().CurrentArenaGlory = 0;
						if (GameData.GetGameData().CurrentGold < 0)
							GameData.GetGameData().CurrentGold = 0;
					}

					StaticBattleGenerator.Finish(new BattleResult(StaticBattleGenerator.CurrentBattleParams, false, StaticBattleGenerator.CurrentFragsCount));
					GameData.GetGameData().Save();
				}
				return;
			}

			_spawnedWariors.Remove(humTransform);

			StaticBattleGenerator.CurrentEnemiesCount--;
			if (source.ControlledByPlayer)
			{
				StaticBattleGenerator.CurrentFragsCount++;
			}
			
			// Win condition: every entry in Warriors has been spawned and only one tracked warrior
			// remains.
			if (_spawnedWariors.Count == 1 && StaticBattleGenerator.CurrentBattleParams is BattleSPDeathMatch &&
			    _warriorIndex >= (StaticBattleGenerator.CurrentBattleParams as BattleSPDeathMatch).Warriors.Length)
			{
				GameData.Unload();

				if (StaticBattleGenerator.CurrentBattleParams.ResultHandler.GameProgress == 0)
				{
					DMSettings.OnVictory();
					// The reward adds one glory per frag on top of the base reward.
					GameData.GetGameData().CurrentArenaGlory += DMSettings.CurrentGloryReward + StaticBattleGenerator.CurrentFragsCount;
					if (GameData.GetGameData().CurrentGold < 0)
						GameData.GetGameData().CurrentGold = 0;
				}

				StaticBattleGenerator.Finish(new BattleResult(StaticBattleGenerator.CurrentBattleParams, true, StaticBattleGenerator.CurrentFragsCount));
				GameData.GetGameData().Save();
			}
		}

		void	TrySpawn()
		{
			if (!(StaticBattleGenerator.CurrentBattleParams is BattleSPDeathMatch))
			{
				return;
			}
			if ((StaticBattleGenerator.CurrentBattleParams as BattleSPDeathMatch).Warriors.Length <= _warriorIndex)
			{
				return;
			}
			
			// The spawn chance is (1 - (tracked - 1) / 3) cubed: 1 tracked gives 1, 2 gives about
			// 0.30, 3 about 0.04, 4 gives 0, and more give a negative value.
			float chance = 1 - (_spawnedWariors.Count - 1) / 3.0f;
			chance = chance * chance * chance;
			if (Random.Range(0.0f, 1.0f) <= chance)
			{
				SpawnCharacterInRandomPoint((StaticBattleGenerator.CurrentBattleParams as BattleSPDeathMatch).Warriors[_warriorIndex]);
			}
		}

		void	SpawnCharacterInRandomPoint(HumanCharacter humChar)
		{
			Transform posTransform;

			int maxIter = 0;
			do
			{
				// Up to 11 random children are tested; on the twelfth draw it gives up without
				// spawning, and TrySpawn retries the same warrior next second.
				posTransform = transform.GetChild(Random.Range(0, transform.childCount));
				maxIter++;
				if (maxIter > 11)
				{
					return;
				}
			} while (!IsAcceptableSpawnPoint(posTransform));

			// Each spawned warrior gets a fresh fraction, so no two share a side.
			humChar.FractionMask = _fractionIndex;
			_fractionIndex++;

			humChar.Position = posTransform.position;
			humChar.Orientation = posTransform.rotation;
			humChar.CurrentHealth = humChar.MaxHealth;
			humChar.CurrentEndurence = humChar.MaxEndurence;

			InteractiveObject spawnedHumObj = SpawnerRPGObjects.Spawn(humChar);
			_spawnedWariors.Add(spawnedHumObj.ObjTransform, humChar);

			_warriorIndex++;
		}

		bool	IsAcceptableSpawnPoint(Transform spawnPoint)
		{
			foreach (var wariorPair in _spawnedWariors)
			{
				// Any tracked warrior closer than 10 units rejects the point; with none tracked,
				// every point is accepted.
				if (Vector3.Distance(wariorPair.Key.position, spawnPoint.position) < _spawnMinimumDistance)
				{
					return false;
				}
			}

			return true;
		}
	}
}
