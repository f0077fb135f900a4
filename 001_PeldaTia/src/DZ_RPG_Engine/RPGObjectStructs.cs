/*
 * Holds the parts a character is built from: an attitude pair, the list of objects a human carries
 * along with the slot each one uses, cloth armour, and memory tables. CarredByHumanObjects keeps
 * both sides in step: carrying or releasing an object also sets or clears that object's CarredBy.
 * GetPosibleCarrings decides which slots are free, treating both hands as clashing with either
 * single hand.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace DZ_RPG_Engine
{
	/// <summary>
	/// Attitude is a struct, so a copy read from a dictionary must be stored back after its fields
	/// change.
	/// </summary>
	[Serializable]
	public struct Attitude
	{
		private float _fear;
		private float _respect;

        public Attitude(float fear=0, float respect = 0)
		{
			_fear = fear;
			_respect = respect;
		}

		public float Fear
		{
			get
			{
				return _fear;
			}
			set
			{
				_fear = value;
			}
		}

		public float Respect
		{
			get
			{
				return _respect;
			}
			set
			{
				_respect = value;
			}
		}
	}

	[Serializable]
	public class CarredByHumanObjects
	{
		private RPGGameObject _human;

		private List<CarredObject> _allCarringObjects = new List<CarredObject>();

		public List<CarredObject> AllCarringObjects => _allCarringObjects;

		public CarredByHumanObjects (RPGGameObject human)
		{
			_human = human;
		}

		/// <summary>
		/// Adds the object without consulting GetPosibleCarrings and always returns true, so any
		/// slot rule must be checked before calling.
		/// </summary>
		public bool TryCarryObject(CarringType carringType, RPGGameObject rpgGameObject)
		{
			_allCarringObjects.Add(new CarredObject(carringType, rpgGameObject));
			
			rpgGameObject.CarredBy = _human;

			return true;
		}

		/// <summary>
		/// Matches by reference and removes only the first entry holding the object; it returns
		/// false and changes nothing when the object is not carried.
		/// </summary>
		public bool Breake(RPGGameObject rpgGameObject)
		{
			CarredObject objToRemove = null;

			foreach (CarredObject co in _allCarringObjects)
			{
				if (rpgGameObject == co.CarredRPGGameObject)
				{
					objToRemove = co;

					break;
				}
			}

			if (objToRemove == null)
			{
				return false;
			}

			_allCarringObjects.Remove(objToRemove);
			objToRemove.CarredRPGGameObject.CarredBy = null;

			return true;
		}

		/// <summary>
		/// A slot the object allows is kept only if no carried entry uses it and it does not clash:
		/// both hands conflicts with the right or left hand, and the reverse. Example: with a sword
		/// held in the right hand, an object offering inBothHands and inLeftHand yields only
		/// inLeftHand.
		/// </summary>
		public CarringType[] GetPosibleCarrings (RPGGameObject rpgGameObject)
		{
			List<CarringType> posibles = new List<CarringType>();

			foreach (CarringType ct in rpgGameObject.AvalibleCarringTypes)
			{
				bool posible = true;

				foreach (CarredObject co in _allCarringObjects)
				{
					if (ct == co.UsedClosingType)
					{
						posible = false;

						break;
					}

					switch (ct)
					{
						case CarringType.inBothHands:
							if (co.UsedClosingType == CarringType.inRightHand || co.UsedClosingType == CarringType.inLeftHand)
							{
								posible = false;
							}
							break;

						case CarringType.inRightHand:
							if (co.UsedClosingType == CarringType.inBothHands)
							{
								posible = false;
							}
							break;

						case CarringType.inLeftHand:
							if (co.UsedClosingType == CarringType.inBothHands)
							{
								posible = false;
							}
							break;
					}
				}

				if (posible)
				{
					posibles.Add(ct);
				}
			}

			return posibles.ToArray();
		}
	}

	[Serializable]
	public class CarredObject
	{
		private RPGGameObject _closedObject;

		private CarringType _closingType = CarringType.inRightHand;

		public CarredObject (CarringType carringType, RPGGameObject rpgGameObject)
		{
			_closingType = carringType;
			_closedObject = rpgGameObject;
		}

		public CarringType UsedClosingType
		{
			get => _closingType;
			set => _closingType = value;
		}

		public RPGGameObject CarredRPGGameObject => _closedObject;
	}

	[Serializable]
	public class ClothArmor : RPGGameObject
	{
		private float _armorPower = 0.5f;

		public ClothArmor (Vector3 position, Quaternion orientation, float armorPower = 0.5f, int appearance = 0, float mass = 5f) : base(position, orientation, mass)
		{
			_armorPower = armorPower;
			_appearance = appearance;

			// Cloth armour can only be worn on the body.
			_carringTypes = new[] {CarringType.onBody};
		}

		public ClothArmor (int profileId, float armorPower = 0.5f, float mass = 5) : base(profileId, mass)
		{
			_armorPower = armorPower;

			_carringTypes = new[] {CarringType.onBody};
		}

		public float ArmorPower => _armorPower;
	}

	[Serializable]
	public class InfoAboutObject
	{
		private int _appearance;

		private DateTime _data = DateTime.Now;
		/// <summary>
		/// Seconds in a day: 60 * 60 * 24 = 86400.
		/// </summary>
		private float _savingTime = 60 * 60 * 24;

		private float _confidenseLevel = 1;
	}

	[Serializable]
	public class InfoAboutObjectInfo : InfoAboutObject
	{
		private InfoAboutObject _info;
	}

	[Serializable]
	public class InfoAboutObjectName : InfoAboutObject
	{
		private string _name = "unnamed";
	}

	/// <summary>
	/// Attitudes are kept per int id, separately for characters and for fractions.
	/// </summary>
	[Serializable]
	public class Memory
	{
		// Main data storages
		private Dictionary<int, Attitude> _attitudesToCharacters = new Dictionary<int, Attitude>();
		private Dictionary<int, Attitude> _attitudesToFractions = new Dictionary<int, Attitude>();

		private List<InfoAboutObject> _myKnowelegeBase = new List<InfoAboutObject>();

		private List<InfoAboutObjectInfo> _otherKnowelegeBase = new List<InfoAboutObjectInfo>();
	}
}
