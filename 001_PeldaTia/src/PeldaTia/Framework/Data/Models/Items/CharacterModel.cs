/*
 * Holds a character's unit type, level, fraction and three float stats, plus its equipped one-hand
 * weapon, shield, two-hand weapon and clothes. Equipment is saved as profile ids, with -1 meaning
 * none. Each id has a matching profile property that resolves it through EntityProfilesDb on first
 * read and caches the result. The setters keep each pair consistent: setting an id clears the
 * cached profile, and setting a profile writes its id. GetStatAmount maps a stat type to one of
 * the stat fields.
 */
using System;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class CharacterModel
    {
        [SerializeField] 
        private UnitType unitType;

        [SerializeField]
        private int level = 1;
        [SerializeField]
        private int fraction = 1;
        [SerializeField]
        private float health = 1f;
        [SerializeField]
        private float strength = 1f;
        [SerializeField]
        private float endurance = 1f;

        /// <summary>
        /// Any id not above 0 means no item, and the profile getters skip the lookup for it.
        /// </summary>
        [SerializeField]
        private int oneHandWeaponId = -1;
        [SerializeField]
        private int shieldId = -1;
        [SerializeField]
        private int twoHandWeaponId = -1;
        [SerializeField]
        private int clothesProfileId = -1;
        
        /// <summary>
        /// These caches are not serialized, so they are rebuilt from the ids after loading.
        /// </summary>
        private WeaponProfileBase oneHandWeaponProfile;
        private WeaponProfileBase shieldProfile;
        private WeaponProfileBase twoHandWeaponProfile;
        private ClothesProfile clothesProfile;

        public CharacterModel()
        {
            InitModel();
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public int Fraction
        {
            get { return fraction; }
            set { fraction = value; }
        }

        public float Health
        {
            get { return health; }
            set { health = value; }
        }

        public float Strength
        {
            get { return strength; }
            set { strength = value; }
        }

        public float Endurance
        {
            get { return endurance; }
            set { endurance = value; }
        }

        public int OneHandWeaponId
        {
            get { return oneHandWeaponId; }
            set
            {
                oneHandWeaponId = value;
                // Clearing the cache makes the next OneHandWeaponProfile read look up the new id.
                oneHandWeaponProfile = null;
            }
        }

        public int ShieldId
        {
            get { return shieldId; }
            set
            {
                shieldId = value;
                shieldProfile = null;
            }
        }

        public int TwoHandWeaponId
        {
            get { return twoHandWeaponId; }
            set
            {
                twoHandWeaponId = value;
                twoHandWeaponProfile = null;
            }
        }

        public int ClothesProfileId
        {
            get { return clothesProfileId; }
            set
            {
                clothesProfileId = value;
                clothesProfile = null;
            }
        }

        public WeaponProfileBase OneHandWeaponProfile
        {
            get
            {
                // Looks up and caches the profile for a positive id. A result that is not a
                // WeaponProfileBase becomes null and is looked up again on the next read. The
                // profile is stored as GetProfile returns it, without the Instantiate copy that
                // the arena models make.
                if (oneHandWeaponProfile == null && oneHandWeaponId > 0)
                {
                    oneHandWeaponProfile = EntityProfilesDb.GetProfile(oneHandWeaponId) as WeaponProfileBase;
                }

                return oneHandWeaponProfile;
            }
            set
            {
                // A null profile resets the id to -1, so nothing is resolved later.
                if (value != null)
                {
                    oneHandWeaponId = value.Id;
                }
                else
                {
                    oneHandWeaponId = -1;
                }
                oneHandWeaponProfile = value;
            }
        }

        public WeaponProfileBase ShieldProfile
        {
            get
            {
                if (shieldProfile == null && shieldId > 0)
                {
                    shieldProfile = EntityProfilesDb.GetProfile(shieldId) as WeaponProfileBase;
                }

                return shieldProfile;
            }
            set
            {
                if (value != null)
                {
                    shieldId = value.Id;
                }
                else
                {
                    shieldId = -1;
                }
                shieldProfile = value;
            }
        }

        public WeaponProfileBase TwoHandWeaponProfile
        {
            get
            {
                if (twoHandWeaponProfile == null && twoHandWeaponId > 0)
                {
                    twoHandWeaponProfile = EntityProfilesDb.GetProfile(twoHandWeaponId) as WeaponProfileBase;
                }

                return twoHandWeaponProfile;
            }
            set
            {
                if (value != null)
                {
                    twoHandWeaponId = value.Id;
                }
                else
                {
                    twoHandWeaponId = -1;
                }
                twoHandWeaponProfile = value;
            }
        }

        public ClothesProfile ClothesProfile
        {
            get
            {
                // Caches the same way as the weapon slots, but casts to ClothesProfile.
                if (clothesProfile == null && clothesProfileId > 0)
                {
                    clothesProfile = EntityProfilesDb.GetProfile(clothesProfileId) as ClothesProfile;
                }

                return clothesProfile;
            }
            set
            {
                if (value != null)
                {
                    clothesProfileId = value.Id;
                }
                else
                {
                    clothesProfileId = -1;
                }

                clothesProfile = value;
            }
        }

        public UnitType UnitType
        {
            get { return unitType; }
            set { unitType = value; }
        }

        public void InitModel()
        {
        }

        /// <summary>
        /// Defense and None have no field here and report 0; enum values not listed throw.
        /// </summary>
        public float GetStatAmount(StatType statType)
        {
            switch (statType)
            {
                case StatType.Strength:
                    return Strength;
                case StatType.Health:
                    return Health;
                case StatType.Defense:
                    return 0;
                case StatType.Endurance:
                    return Endurance;
                case StatType.None:
                    return 0;
                default:
                    throw new ArgumentOutOfRangeException("statType", statType, null);
            }
        }
    }
}
