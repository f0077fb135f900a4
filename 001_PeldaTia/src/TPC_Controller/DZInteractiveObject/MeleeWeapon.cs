/*
 * Takeable melee weapon that holds the attack and block tuning passed in at construction and
 * tracks which attack interactions are running. Adding or removing an active interaction also
 * updates a private attack list. Each Update uses that list to show a 0.2-second trail while any
 * attack runs, and no trail otherwise.
 */
using System.Collections.Generic;
using com.ootii.Actors.LifeCores;
using RootMotion.FinalIK;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class MeleeWeapon : TakebleObject
    {
        /// <summary>
        /// These defaults are overwritten by the constructor. pushPower is its only optional
        /// argument and defaults to 0.
        /// </summary>
        private float _attackDistance = 1.5f;
        private float _attackPower = 1;
        private float _pushPower;
        private float _attackDuration = 1;
        private float _damageDelay = 0.3f;
        private float _blockAngle = 30;
        private float _maxBlockPower = 1;
        /// <summary>
        /// Starts at 0 and is not set in this class. The setter clamps negative values to 0 but has
        /// no upper bound: setting -0.4 stores 0, while setting 2 stores 2 even when MaxBlockPower
        /// is 1.
        /// </summary>
        private float _currentBlockPower;

        List<Interaction> _attacksActive = new List<Interaction>();

        private float _trailOffDelay;
        private float _trailOnDelay;

        private TrailRenderer _trailRender;

        public MeleeWeapon(float attackDistance, float attackPower, float attackDuration, float damageDelay, float blockAngle, float blockPower, Transform takebleObjectTransform, float pushPower = 0) : base(takebleObjectTransform)
        {
            _attackDistance = attackDistance;
            _attackPower = attackPower;
            _attackDuration = attackDuration;
            _damageDelay = damageDelay;
            _pushPower = pushPower;
            _blockAngle = blockAngle;
            _maxBlockPower = blockPower;
            // A null transform is accepted. No trail is looked up, and Update then returns early.
            if (takebleObjectTransform != null)
                _trailRender = takebleObjectTransform.GetComponentInChildren<TrailRenderer>();
        }

        public float AttackDistance
        {
            get { return _attackDistance; }
        }

        public float AttackPower
        {
            get { return _attackPower; }
        }

        public float PushPower
        {
            get { return _pushPower; }
        }

        public float AttackDuration
        {
            get { return _attackDuration; }
        }

        public float DamageDelay
        {
            get { return _damageDelay; }
        }

        public float BlockAngle
        {
            get { return _blockAngle; }
        }

        public float MaxBlockPower
        {
            get { return _maxBlockPower; }
        }
        public float CurrentBlockPower
        {
            get { return _currentBlockPower; }
            set
            {
                _currentBlockPower = value;
                if (_currentBlockPower < 0)
                    _currentBlockPower = 0;
            }
        }

        public TrailRenderer TrailRender
        {
            get { return _trailRender; }
            set { _trailRender = value; }
        }

        public override void AddActiveInteraction(Interaction interaction)
        {
            base.AddActiveInteraction(interaction);
            // Only attack interactions go into the list that drives the trail.
            if (interaction is AttackInteraction)
                _attacksActive.Add(interaction);
        }

        public override void RemoveActiveInteraction(Interaction interaction)
        {
            base.RemoveActiveInteraction(interaction);
            if (interaction is AttackInteraction)
                _attacksActive.Remove(interaction);
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if (_trailRender == null)
                return;
            // A trail time of 0 shows no trail, and 0.2 seconds gives a short streak while any
            // attack is active.
            if (_attacksActive.Count > 0)
                _trailRender.time = 0.2f;
            else
                _trailRender.time = 0;
        }
    }
}
