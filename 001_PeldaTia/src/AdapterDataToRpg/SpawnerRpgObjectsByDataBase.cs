/*
 * Turns database profiles into RPG engine objects: weapons, cloth armor and human characters.
 * GetHumanCharacter builds the character from its profile's model, then equips it by calling
 * GetWeapon and GetClothArmor for each slot the model fills. Each item keeps the id of the profile
 * it came from.
 */
using DZ_RPG_Engine;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace AdapterDataToRpg
{
    /// <summary>
    /// Builds RPG objects from the profiles of the database
    /// </summary>
    public static class SpawnerRpgObjectsByDataBase
    {
        public static Weapon GetWeapon(WeaponProfileBase profile)
        {
            // Any wielding type other than TwoHanded or Shield, including an unlisted one, falls
            // back to a one-hand weapon.
            WeaponType weaponType = WeaponType.oneHand;
            switch (profile.Weapon.WieldingType)
            {
                case WieldingTypes.TwoHanded:
                    weaponType = WeaponType.twoHand;
                    break;
                case WieldingTypes.Shield:
                    weaponType = WeaponType.shield;
                    break;
            }

            // The appearance is always 0 here, and the weapon starts at the origin with no
            // rotation; the profile id is copied on through ProfileId.
            return new Weapon(Vector3.zero, Quaternion.identity, weaponType, 0, profile.Weapon.Length, profile.Weapon.Weight) { ProfileId = profile.Id };
        }

        public static ClothArmor GetClothArmor(ClothesProfile profile)
        {
            return new ClothArmor(profile.Id, profile.Clothes.ArmorPower, profile.Clothes.Weight);
        }

        public static HumanCharacter GetHumanCharacter(CharacterProfile profile, bool controlledByPlayer)
        {
            var character = profile.CharacterModel;
            var human = new HumanCharacter(profile.Id)
            {
                MaxHealth = character.Health,
                CurrentHealth = character.Health,
                MaxSterngth = character.Strength,
                MaxEndurence = character.Endurance,
                ControlledByPlayer = controlledByPlayer
            };

            // A two-hand weapon wins over a one-hand one: when both are set, only the two-hand
            // weapon is carried, in both hands.
            if (character.TwoHandWeaponProfile != null)
            {
                human.ClosedOnHuman.TryCarryObject(CarringType.inBothHands, GetWeapon(character.TwoHandWeaponProfile));
            }
            else if (character.OneHandWeaponProfile != null)
            {
                human.ClosedOnHuman.TryCarryObject(CarringType.inRightHand, GetWeapon(character.OneHandWeaponProfile));
            }

            // A shield goes to the left hand only when no two-hand weapon fills both hands; next
            // to a one-hand weapon it takes the free left hand.
            if (character.ShieldProfile != null && character.TwoHandWeaponProfile == null)
            {
                human.ClosedOnHuman.TryCarryObject(CarringType.inLeftHand, GetWeapon(character.ShieldProfile));
            }

            if (character.ClothesProfile != null)
            {
                human.ClosedOnHuman.TryCarryObject(CarringType.onBody, GetClothArmor(character.ClothesProfile));
            }

            return human;
        }
    }
}
