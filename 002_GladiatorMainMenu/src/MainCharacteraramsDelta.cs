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

	float GetBlockPower()
	{
		var sourceValue1 = 0f;
		var sourceValue2 = 0f;
		var armorValue = 0f;

		foreach (var item in GameData.GetGameData().MainCharacter.ClosedOnHuman.AllCarringObjects) 
		{
			var weapon = item.CarredRPGGameObject as Weapon;

			if(weapon != null )
			{
				if(weapon.Weapon_Type == WeaponType.shield)
				{
					sourceValue1 = weapon.Mass;
				}
				else
				{
					sourceValue1 = 1.5f;
				}

				if(sourceValue1 > sourceValue2)
				{
					sourceValue2 = sourceValue1;
				}
			}

			var armor = item.CarredRPGGameObject as ClothArmor;

			if(armor != null )
			{
				armorValue = armor.ArmorPower;
			}
		}

		return sourceValue2 + armorValue;
	}

	float GetSpeed()
	{
		var sourceValue1 = 0f;

		foreach (var item in GameData.GetGameData().MainCharacter.ClosedOnHuman.AllCarringObjects) 
		{
			var weapon = item.CarredRPGGameObject as Weapon;

			if(weapon != null )
			{
				var sourceValue = MathFunctions.WeaponAttackDuration(weapon.Mass);

				if(weapon.Length > 0)
				{
					sourceValue1 = sourceValue;
				}
			}
		}

		return MathFunctions.MinAttackDuration / (MathFunctions.WeaponAttackDurationClamper(sourceValue1/ MathFunctions.AttackSpeedMultiplier(GameData.GetGameData().MainCharacter.MaxSterngth))) ;
	}

	// Update is called once per frame
	void Update () 
	{

	}
}
