/*
 * An engine weapon: stores its kind and length, and derives from the kind which slots it may be
 * carried in.
 */
using System;
using UnityEngine;

namespace DZ_RPG_Engine
{
    [Serializable]
    public class Weapon : RPGGameObject
    {
        private WeaponType _weaponType;
        private float _length;

        public Weapon(Vector3 position, Quaternion orientation, WeaponType weaponType, int appearance = 0, float length = 1f, float mass = 1f) : base(position, orientation, mass)
        {
            _weaponType = weaponType;
            _appearance = appearance;
            _length = length;

            // Two-hand weapons fit only both hands and shields only the left hand; every other
            // kind, such as Spear or Bow, fits either hand, listed right hand first.
            switch (weaponType)
            {
                case WeaponType.twoHand:
                    _carringTypes = new[] {CarringType.inBothHands};
                    break;
                case WeaponType.shield:
                    _carringTypes = new[] {CarringType.inLeftHand};
                    break;
                default:
                    _carringTypes = new[] {CarringType.inRightHand, CarringType.inLeftHand};
                    break;
            }
        }

        public WeaponType Weapon_Type => _weaponType;

        public float Length => _length;
    }
}
