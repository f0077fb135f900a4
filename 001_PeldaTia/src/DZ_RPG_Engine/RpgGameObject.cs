/*
 * Models a world object with position, rotation, its own mass and the carrying slots it allows. A
 * human character builds on it with health, satiety, endurance, skills and memory. Total mass adds
 * up contained objects recursively. A HumanCharacter's Update refills endurance in bursts, and the
 * endurance and satiety setters chain: raising endurance costs satiety, and satiety below zero
 * costs health. Links to other objects are marked NonSerialized, so a deserialized object comes
 * back without its carrier, container or contents.
 */
using System;
using System.Collections.Generic;
using DZ_RPG_Engine;
using PeldaTia;
using PeldaTia.Framework.Data.Models.Items;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace DZ_RPG_Engine
{
    [Serializable]
    public class RPGGameObject
    {
        protected int _appearance = 0;
        /// <summary>
        /// NonSerialized, so profileId is zero after deserialization until it is set through
        /// ProfileId.
        /// </summary>
        [NonSerialized()] protected int profileId;
    
        [NonSerialized()] private RPGGameObject _carredBy;
        private int _uniqID;

        private string _name;

        private float _sizeConditionForContainer;
        private float _massConditionForContainer;

        [NonSerialized()] private RPGGameObject _inOtherContainer;

        /// <summary>
        /// Position is kept as three floats and rebuilt into a Vector3 on each read.
        /// </summary>
        private float _posX;
        private float _posY;
        private float _posZ;

        /// <summary>
        /// Rotation is kept as Euler angles in degrees. Quaternion.eulerAngles gives values from 0
        /// to 360, so a rotation of -90 about Y is stored as 270.
        /// </summary>
        private float _rotX;
        private float _rotY;
        private float _rotZ;

        protected CarringType[] _carringTypes = new CarringType[0];

        private float _size = 1f;
        private float _mass = 1f;

        [NonSerialized()] private List<RPGGameObject> _allContainedObjects = new List<RPGGameObject>();

        public RPGGameObject(Vector3 position, Quaternion orientation, float mass)
        {
            Position = position;
            Orientation = orientation;
            _mass = mass;
        }

        public RPGGameObject(int profileId, float mass)
        {
            this.profileId = profileId;
            _mass = mass;
        }

        public int Appearance => _appearance;

        public int ProfileId
        {
            get => profileId;
            set => profileId = value;
        }

        public CarringType[] CarringTypes => _carringTypes;

        public CarringType[] AvalibleCarringTypes => _carringTypes;

        public RPGGameObject CarredBy
        {
            get => _carredBy;
            set => _carredBy = value;
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public float Size
        {
            get => _size;
        }

        /// <summary>
        /// Own mass plus each contained object's Mass, which recurses into nested contents: a bag
        /// of mass 1 holding two items of 0.5 reports 2. The null check covers a deserialized
        /// object, whose list is not restored.
        /// </summary>
        public float Mass
        {
            get
            {
                float mass = _mass;

                if (_allContainedObjects != null)
                {
                    foreach (RPGGameObject obj in _allContainedObjects)
                    {
                        mass += obj.Mass;
                    }
                }
               
                return mass;
            }
        }

        public RPGGameObject InOtherContainer
        {
            get => _inOtherContainer;
            set => _inOtherContainer = value;
        }

        public Vector3 Position
        {
            get => new Vector3(_posX, _posY, _posZ);
            set
            {
                _posX = value.x;
                _posY = value.y;
                _posZ = value.z;
            }
        }

        public Quaternion Orientation
        {
            get => Quaternion.Euler(_rotX, _rotY, _rotZ);
            set
            {
                Vector3 vec = value.eulerAngles;

                _rotX = vec.x;
                _rotY = vec.y;
                _rotZ = vec.z;
            }
        }

        /// <summary>
        /// By default an object takes no damage; the override in HumanCharacter returns the damage
        /// it applied, and this version returns 0.
        /// </summary>
        public virtual float SetDamage(RPGGameObject source, float damage, float attackAngle)
        {
            return 0;
        }

        public virtual void Update(float deltaTime)
        {
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly. The copy gets no carrier and a fresh empty
        /// contents list, while other reference fields, such as the carrying-type arrays, still
        /// point to the source's.
        /// </summary>
        public RPGGameObject Clone()
        {
            RPGGameObject go = MemberwiseClone() as RPGGameObject;

            go._carredBy = null;
            go._allContainedObjects = new List<RPGGameObject>();

            return go;
        }
    }

    [Serializable]
    public class HumanCharacter : RPGGameObject
    {
        private float _currentHealth = 10;
        private float _maxHealth = 10;

        private float _currentSatiety = 10;
        private float _maxSatiety = float.PositiveInfinity;

        private float _maxSterngth = 10;

        private float _currentEndurence = 30;
        private float _maxEndurence = 10;

        private float _abilityOneHandSword = 0.1f;
        private float _abilityTwoHandSword = 0.1f;
        private float _abilityBlockAttack = 0.1f;

        private float _abilityArcher = 0.1f;
        private float _abilityCrossbow = 0.1f;

        private string _name = "unnamed";

        private float passiveBlock;
        private AccountModel accountInfo;
        private int _fractionMask;

        private CarredByHumanObjects _closedOnHuman;
        private bool _controlledByPlayer;

        /// <summary>
        /// Random.Range with int arguments excludes its maximum, so this starts at -2 or -1. With
        /// MaxEndurence 10, the first refill therefore comes after about 11 or 12 seconds instead
        /// of 10.
        /// </summary>
        [NonSerialized] private float _endurAccumulation = UnityEngine.Random.Range(-2, 0);
        [NonSerialized] private float _endurGenerateInterval;

        private Memory _memory = new Memory();
        private int _aiLevelMask = -1;

        public HumanCharacter(Vector3 position, Quaternion orientation, float health = 10, float mass = 80)
            : base(position, orientation, mass)
        {
            _maxHealth = health;
            _currentHealth = _maxHealth;

            _closedOnHuman = new CarredByHumanObjects(this);
        }

        public HumanCharacter(Vector3 position, Quaternion orientation, int appearance, float health = 10, float mass = 80)
            : base(position, orientation, mass)
        {
            _maxHealth = health;
            _currentHealth = _maxHealth;

            _closedOnHuman = new CarredByHumanObjects(this);

            _appearance = appearance;
        }

        /// <summary>
        /// This constructor leaves health at the field defaults of 10. If the profile is not a
        /// CharacterProfile, the as-cast gives null and reading CharacterModel throws.
        /// </summary>
        public HumanCharacter(int profileId, float mass = 80) : base(profileId, mass)
        {
            _closedOnHuman = new CarredByHumanObjects(this);
            var characterProfile = EntityProfilesDb.GetProfile(profileId) as CharacterProfile;
            UnitType = characterProfile.CharacterModel.UnitType;
        }

        public float CurrentHealth
        {
            get { return _currentHealth; }
            set { _currentHealth = value; }
        }
        public float MaxHealth
        {
            get { return _maxHealth; }
            set { _maxHealth = value; }
        }

        public float CurrentSatiety
        {
            get { return _currentSatiety; }
            set
            {
                _currentSatiety = value;

                // A negative value is taken from health first: setting -3 lowers CurrentHealth by
                // 3.
                if (_currentSatiety < 0f)
                {
                    CurrentHealth = CurrentHealth + _currentSatiety;
                }

                // The stored value then ends up between 0 and _maxSatiety, which is unbounded by
                // default.
                _currentSatiety = Mathf.Clamp(_currentSatiety, 0, _maxSatiety);
            }
        }

        public float MaxSterngth
        {
            get { return _maxSterngth; }
            set { _maxSterngth = value; }
        }

        public float CurrentEndurence
        {
            get { return _currentEndurence; }
            set
            {
                // Only an increase made while below the maximum costs satiety, at one hundredth of
                // the raw increase before clamping. For example, going from 4 to 14.2 costs 0.102
                // satiety, and endurance is then clamped to 10.
                if (_currentEndurence < _maxEndurence && _currentEndurence < value)
                {
                    CurrentSatiety = CurrentSatiety - (value - _currentEndurence) / 100;
                }

                _currentEndurence = Mathf.Clamp(value, -5, _maxEndurence);
            }
        }

        public float MaxEndurence
        {
            get { return _maxEndurence; }
            set { _maxEndurence = value; }
        }

        public float MaxPassiveBlock
        {
            get { return passiveBlock; }
            set { passiveBlock = value; }
        }

        public AccountModel AccountInfo { get => accountInfo; set => accountInfo = value; }
        public int FractionMask { get => _fractionMask; set => _fractionMask = value; }
        public CarredByHumanObjects ClosedOnHuman { get => _closedOnHuman; }
        public bool ControlledByPlayer { get => _controlledByPlayer; set => _controlledByPlayer = value; }
        public int AILevelMask { get => _aiLevelMask; set => _aiLevelMask = value; }
        public UnitType UnitType { get; private set; }
        public float EndurAccumulation => _endurAccumulation;

        /// <summary>
        /// Characters with health at or below 0 skip this. The accumulator grows by MaxEndurence/10
        /// per second. Once it passes MaxEndurence, the whole amount is added to endurance at once
        /// and the counter restarts at 0. With MaxEndurence 10, that is a top-up of just over 10
        /// about every 10 seconds, clamped to 10 by the setter.
        /// </summary>
        public override void Update(float deltaTime)
        {
            if (CurrentHealth <= 0)
            {
                return;
            }

            _endurAccumulation = EndurAccumulation + deltaTime * (MaxEndurence / 10);

            if (EndurAccumulation > MaxEndurence)
            {
                CurrentEndurence = CurrentEndurence + EndurAccumulation;
                _endurAccumulation = 0;
            }
        }

        /// <summary>
        /// Source and angle are not used; health can drop below zero, which Update treats as dead.
        /// </summary>
        public override float SetDamage(RPGGameObject source, float damage, float attackAngle)
        {
            CurrentHealth = CurrentHealth - damage;

            return damage;
        }

        /// <summary>
        /// While satiety is above 1 and health is below maximum, turns satiety into health at 0.05
        /// per second each.
        /// </summary>
        private void GenerateHealth(float deltaTime)
        {
            if (CurrentSatiety > 1 && CurrentHealth < _maxHealth)
            {
                CurrentHealth += deltaTime * 0.05f;
                CurrentSatiety -= deltaTime * 0.05f;
            }
        }
    }
}
