/*
 * Tracks the main character's attack, block and speed ratings in two sets. One set is a snapshot
 * taken when game data is saved, and the other is a current value refreshed every half second.
 * Callers compare the two through the read-only properties. All three ratings are recomputed from
 * GameData's main character and carried items on each call, so both sets use the same formulas.
 */
using UnityEngine;
using DZ_RPG_Engine;
using TPC_Controller;

/// <summary>
/// Examines in-game rpg-parametors, compares to parametors from savings.
/// </summary>
public class MainCharacteraramsDelta : MonoBehaviour 
{
	public float SavedStrength{get{return _savedStrength;}}
	public float SavedArmor{get{return _savedArmor;}}
	public float SavedSpeed{get{return _savedSpeed;}}

	public float CurrentStrength{get{return _currentStrength;}}
	public float CurrentArmor{get{return _currentArmor;}}
	public float CurrentSpeed{get{return _currentSpeed;}}

	float _savedStrength;
	float _savedArmor;
	float _savedSpeed;

	float _currentStrength;
	float _currentArmor;
	float _currentSpeed;

	void OnEnable()
	{
		// The first snapshot is taken 0.1 s after enabling, and it is retaken on each
		// GameData.OnSaved.
		Invoke("SetSaved",0.1f);

		InvokeRepeating("GetCurrent",0,0.5f);

		GameData.OnSaved += SetSaved;
	}

	void OnDisable()
	{
		GameData.OnSaved -= SetSaved;
	}

	void SetSaved()
	{
		_savedStrength = GetAttackPower();
		_savedArmor = GetBlockPower();
		_savedSpeed = GetSpeed();
	}

	void GetCurrent()
	{
		_currentStrength = GetAttackPower();
		_currentArmor = GetBlockPower();
		_currentSpeed = GetSpeed();
	}

	/// <summary>
	/// Takes the attack power of the strongest weapon, computed from its length and mass, and
	/// scales it by the character's maximum strength. With no weapons the result is 0.
	/// </summary>
	float GetAttackPower()
	{
		var result = 0f;

		foreach (var item in GameData.GetGameData().MainCharacter.ClosedOnHuman.AllCarringObjects) 
		{
			var weapon = item.CarredRPGGameObject as Weapon;

			if(weapon != null )
			{
				var sourceValue = MathFunctions.WeaponAttackPower(weapon.Length,weapon.Mass);

				if(sourceValue > result)
				{
					result = sourceValue;
				}
			}
		}

		return result * MathFunctions.AttackPowerMultiplier(GameData.GetGameData().MainCharacter.MaxSterngth);
	}

	/// <summary>
	/// A shield adds its mass as block and any other weapon adds 1.5; the largest of these wins.
	/// The last ClothArmor in the list supplies the armor part. Example: a mass-4 shield, a sword
	/// and armor 10 give 4 + 10 = 14.
	/// </summary>
	float GetBlockPower()
	{
		var blockValue = 0f;
		var maxBlockValue = 0f;
		var armorValue = 0f;

		foreach (var item in GameData.GetGameData().MainCharacter.ClosedOnHuman.AllCarringObjects) 
		{
			var weapon = item.CarredRPGGameObject as Weapon;

			if(weapon != null )
			{
				if(weapon.Weapon_Type == WeaponType.shield)
				{
					blockValue = weapon.Mass;
				}
				else
				{
					blockValue = 1.5f;
				}

				if(blockValue > maxBlockValue)
				{
					maxBlockValue = blockValue;
				}
			}

			var armor = item.CarredRPGGameObject as ClothArmor;

			if(armor != null )
			{
				armorValue = armor.ArmorPower;
			}
		}

		return maxBlockValue + armorValue;
	}

	float GetSpeed()
	{
		var attackDuration = 0f;

		foreach (var item in GameData.GetGameData().MainCharacter.ClosedOnHuman.AllCarringObjects) 
		{
			var weapon = item.CarredRPGGameObject as Weapon;

			if(weapon != null )
			{
				var sourceValue = MathFunctions.WeaponAttackDuration(weapon.Mass);

				// Only weapons with positive length count, and the last such weapon in the list
				// sets the duration.
				if(weapon.Length > 0)
				{
					attackDuration = sourceValue;
				}
			}
		}

		// The duration is divided by the strength-based speed multiplier and clamped, and the
		// speed is MinAttackDuration over that result.
		return MathFunctions.MinAttackDuration / (MathFunctions.WeaponAttackDurationClamper(attackDuration/ MathFunctions.AttackSpeedMultiplier(GameData.GetGameData().MainCharacter.MaxSterngth))) ;
	}

	// Update is called once per frame
	void Update () 
	{

	}
}
