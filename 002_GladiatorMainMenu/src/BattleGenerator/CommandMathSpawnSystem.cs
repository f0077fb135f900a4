/*
 * Sets up a team-based match. Start runs only when the current battle params are a command match:
 * it resets the frag and enemy counters and spawns each fraction's warriors at that fraction's
 * spawn group, numbering fractions from 1. Kills reported through HumanAdapter.OnKillingHum update
 * the shared StaticBattleGenerator counters. The match is marked complete when the player dies or
 * no enemies remain. Update then waits one second and calls Finish, which reports a win or a loss,
 * or offers a revive that can reopen the match.
 */
using System.Collections.Generic;
using AdapterRPGtoTPC;
using DZ_RPG_Engine;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace BattleGenerator
{
	public class CommandMathSpawnSystem : MonoBehaviour
	{
		public GameObject	ReviveDialogPrefab;

		/// <summary>
		/// Fraction number given to the warriors being spawned; fraction n also selects spawn group
		/// child n-1.
		/// </summary>
		private int			_fractionIndex = 1;
		private Dictionary<Transform, HumanCharacter>	_spawnedWariors = new Dictionary<Transform, HumanCharacter>();
		private bool		_isMatchComleteted;
		/// <summary>
		/// Fraction holding the player-controlled warrior; deaths outside it count the enemies
		/// down.
		/// </summary>
		private int			_playerFraction = 1;

		private const float	_deleyConstFinish = 1f;
		/// <summary>
		/// Countdown between completion and Finish; Update resets it to one second whenever the
		/// match is not complete.
		/// </summary>
		private float		_delayBeforeFinish = _deleyConstFinish;

		void	Start()
		{
			if (StaticBattleGenerator.CurrentBattleParams.Type == BattleStartParamsType.CommandMatch)
			{
				StaticBattleGenerator.CurrentFragsCount = 0;
				StaticBattleGenerator.CurrentEnemiesCount = 0;
				BattleSPCommandMatchParams cmParams = StaticBattleGenerator.CurrentBattleParams as BattleSPCommandMatchParams;
				StaticBattleGenerator.CurrentEnemiesCount = 0;
				foreach (var fraction in cmParams.Wariors)
				{
					int spawnPosIndex = 0;
					int enemiesCount = 0;
					foreach (var hum in fraction)
					{
						// enemiesCount counts this fraction's warriors until the player is met,
						// then stays at -1, so the player's fraction adds no enemies. Example: A,
						// B, player, C gives 1, 2, then -1, and C leaves it at -1.
						if (enemiesCount >= 0)
						{
							enemiesCount++;
						}
						if (hum.ControlledByPlayer)
						{
							enemiesCount = -1;
							_playerFraction = _fractionIndex;
						}
						// Surplus fractions share the last spawn group and surplus warriors share
						// its last point, so at least one group with at least one point is
						// required.
						int spawnPointIndex = _fractionIndex - 1;
						if (spawnPointIndex >= transform.childCount)
						{
							spawnPointIndex = transform.childCount - 1;
						}
						if (spawnPosIndex >= transform.GetChild(spawnPointIndex).childCount)
						{
							spawnPosIndex = transform.GetChild(spawnPointIndex).childCount - 1;
						}

						SpawnCharacterAtPoint(hum, transform.GetChild(spawnPointIndex).GetChild(spawnPosIndex), _fractionIndex);
						spawnPosIndex++;
					}
					if (enemiesCount > 0)
					{
						StaticBattleGenerator.CurrentEnemiesCount += enemiesCount;
					}

					_fractionIndex++;
				}
				// Subscribed only for command matches; OnDestroy unsubscribes so the static event
				// stops calling into a destroyed object.
				HumanAdapter.OnKillingHum += OnHumKilling;
			}
		}

		void	OnDestroy()
		{
			HumanAdapter.OnKillingHum -= OnHumKilling;
		}

		void	OnHumKilling(HumanCharacter source, HumanCharacter hum)
		{
			Transform humTransform = RPGGOTransformsManager.GetTransform(hum);
			// Characters with no known transform are ignored entirely.
			if (humTransform == null)
			{
				return;
			}
			_spawnedWariors.Remove(humTransform);

			// A player death completes the match at once without counting a frag or touching the
			// enemy count; Finish later chooses between revive and loss.
			if (hum.ControlledByPlayer && _isMatchComleteted == false)
			{
				_isMatchComleteted = true;
				return;
			}

			if (source.ControlledByPlayer)
			{
				StaticBattleGenerator.CurrentFragsCount++;
			}
			// The player's teammates are not enemies, so their deaths leave the count unchanged.
			if (hum.FractionMask != _playerFraction)
			{
				StaticBattleGenerator.CurrentEnemiesCount--;
			}
			if (StaticBattleGenerator.CurrentEnemiesCount <= 0 && _isMatchComleteted == false)
			{
				_isMatchComleteted = true;
			}
		}

		void	Update()
		{
			if (_isMatchComleteted == true)
			{
				// Finish runs once per completion, because after the delay reaches zero or below
				// it is not decremented again until it is reset.
				if (_delayBeforeFinish > 0)
				{
					_delayBeforeFinish -= Time.deltaTime;
					if (_delayBeforeFinish <= 0)
					{
						Finish();
					}
				}
			}
			else
			{
				_delayBeforeFinish = _deleyConstFinish;
			}
		}

		void	Finish()
		{
			var playerTF = TPC_Controller.TPCStaticActionListner.TPCHuman.ObjTransform;
			var player = RPGGOTransformsManager.GetRPGGO(playerTF) as HumanCharacter;
			// The player's health, not the reason the match completed, decides the result.
			if (player.CurrentHealth <= 0)
			{
				// A GameProgress above 0 allows a revive; otherwise the loss is reported directly.
				if (StaticBattleGenerator.CurrentBattleParams.ResultHandler.GameProgress > 0)
				{
					var dialog = Instantiate(ReviveDialogPrefab).GetComponentInChildren<ReviveCharacterDialog>();
					dialog.OnRevived = () =>
						{
							// After a revive the match resumes; if the enemies were already
							// cleared, it completes again and Finish fires one second later.
							_isMatchComleteted = false;
							if (StaticBattleGenerator.CurrentEnemiesCount <= 0)
							{
								_isMatchComleteted = true;
								_delayBeforeFinish = _deleyConstFinish;
							}
						};
				}
				else
				{
					StaticBattleGenerator.Finish(new BattleResult(StaticBattleGenerator.CurrentBattleParams, false, StaticBattleGenerator.CurrentFragsCount));
				}
			}
			else
			{
				StaticBattleGenerator.Finish(new BattleResult(StaticBattleGenerator.CurrentBattleParams, true, StaticBattleGenerator.CurrentFragsCount));
			}
		}

		void	SpawnCharacterAtPoint(HumanCharacter humChar, Transform spawnPoint, int fraction)
		{
			humChar.FractionMask = fraction;
			humChar.Position = spawnPoint.position;
			humChar.Orientation = spawnPoint.rotation;
			// Each warrior enters at full health and endurance.
			humChar.CurrentHealth = humChar.MaxHealth;
			humChar.CurrentEndurence = humChar.MaxEndurence;

			InteractiveObject spawnedHumObj = SpawnerRPGObjects.Spawn(humChar);
			// Keyed by the spawned transform, which OnHumKilling looks up through
			// RPGGOTransformsManager to remove the dead.
			_spawnedWariors.Add(spawnedHumObj.ObjTransform, humChar);
		}
	}
}
