/*
 * A serialized catalogue, loaded from Resources under the name "RPGObjectsAsset" and cached in a
 * static field. Weapons are filtered by kind and then picked by index within that kind; cloths are
 * picked by plain index. Every call builds a new engine object, so callers may change what they
 * get. NpcData.GetHuman arms its NPC through the same Instance, so the asset must be loadable for
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DZ_RPG_Engine
{
    /// <summary>
    /// The catalogue of RPG objects (weapons by kind, cloths, NPCs); GetWeapon and GetCloth hand out copies
    /// </summary>
    public class RPGObjectsAsset : ScriptableObject
    {
        [Serializable]
        public class WeaponData
        {
            public WeaponType type;
            public int appearance;
            public float length = 1f;
            public float mass = 1f;
        }

        [Serializable]
        public class ClothData
        {
            public float armorPower = 0.5f;
            public int appearance;
            public float mass = 5f;
        }

        [Serializable]
        public class NpcData
        {
            public int appearance;
            public float health = 10f;
            public float strength = 1f;
            public float endurance = 10f;
            public int sword;

            public HumanCharacter GetHuman(int aiLevelMask)
            {
                HumanCharacter human = new HumanCharacter(Vector3.zero, Quaternion.identity, appearance, health)
                {
                    MaxSterngth = strength,
                    MaxEndurence = endurance,
                    AILevelMask = aiLevelMask
                };
                // sword indexes only the Sword entries: with weapons [Sword, Bow, Sword], sword =
                // 1 picks the third entry.
                human.ClosedOnHuman.TryCarryObject(CarringType.Arms, Instance.GetWeapon(sword, WeaponType.Sword));
                return human;
            }
        }

        private static RPGObjectsAsset instance;

        [SerializeField]
        private List<WeaponData> weapons = new List<WeaponData>();
        [SerializeField]
        private List<ClothData> cloths = new List<ClothData>();
        [SerializeField]
        private List<NpcData> npcs = new List<NpcData>();

        public static RPGObjectsAsset Instance
        {
            get
            {
                // If no asset of that name exists in Resources, Load returns null, Instance stays
                // null, and the load is tried again on the next call.
                if (instance == null)
                {
                    instance = Resources.Load<RPGObjectsAsset>("RPGObjectsAsset");
                }
                return instance;
            }
        }

        public List<NpcData> Npcs => npcs;

        public int GetWeaponsCount(WeaponType type)
        {
            return weapons.Count(weapon => weapon.type == type);
        }

        public Weapon GetWeapon(int index, WeaponType type)
        {
            // ElementAt throws when index is not below GetWeaponsCount(type).
            var data = weapons.Where(weapon => weapon.type == type).ElementAt(index);
            return new Weapon(Vector3.zero, Quaternion.identity, data.type, data.appearance, data.length, data.mass);
        }

        public ClothArmor GetCloth(int index)
        {
            var data = cloths[index];
            return new ClothArmor(Vector3.zero, Quaternion.identity, data.armorPower, data.appearance, data.mass);
        }

        public RPGGameObject[] GetAll()
        {
            var all = new List<RPGGameObject>();
            // Weapons come first in catalogue order, whatever their kind, and the cloths follow.
            all.AddRange(weapons.Select(data => new Weapon(Vector3.zero, Quaternion.identity, data.type, data.appearance, data.length, data.mass)));
            all.AddRange(cloths.Select((data, index) => GetCloth(index)));
            return all.ToArray();
        }
    }
}
