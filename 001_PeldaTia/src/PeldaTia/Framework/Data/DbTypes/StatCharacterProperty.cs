/*
 * A serializable pair of a stat type and its integer value, kept in a character's stat list; Unity
 * serializes the private fields behind the properties.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.DbTypes
{
    [Serializable]
    public class StatCharacterProperty
    {
        [SerializeField]
        private StatType statType;
        [SerializeField]
        private int statValue;

        public StatType StatType
        {
            get => statType;
            set => statType = value;
        }

        public int StatValue
        {
            get => statValue;
            set => statValue = value;
        }
    }
}
