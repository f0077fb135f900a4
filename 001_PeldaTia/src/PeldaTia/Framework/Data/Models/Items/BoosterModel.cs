/*
 * Defines a booster's duration, value mode and strength, and applies that strength to a base
 * value.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class BoosterModel
    {
        [SerializeField]
        private int durationSecond = 10;
        [SerializeField]
        private ValueType valueType;
        [SerializeField]
        private float valueBooster = 1;

        [SerializeField]
        private BoosterType boosterType;
        
        public int DurationSecond
        {
            get { return durationSecond; }
            set { durationSecond = value; }
        }

        public float ValueBooster
        {
            get { return valueBooster; }
            set { valueBooster = value; }
        }

        public ValueType ValueType
        {
            get { return valueType; }
            set { valueType = value; }
        }

        public BoosterType BoosterType
        {
            get { return boosterType; }
            set { boosterType = value; }
        }

        /// <summary>
        /// Absolute adds the booster value, and Percent treats it as a fraction of the base, so 200
        /// with 0.25 gives 250. None returns the base unchanged, and other enum values throw. With
        /// the default value of 1, Percent doubles the base.
        /// </summary>
        public float GetBoostValue(float baseValue)
        {
            switch (valueType)
            {
                case ValueType.Absolute:
                    baseValue += valueBooster;
                    break;
                case ValueType.Percent:
                    baseValue += baseValue * valueBooster;
                    break;
                case ValueType.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return baseValue;
        }
    }
}
