/*
 * A serializable pair of a currency type and an amount. The type is set only by the constructor or
 * by serialization, while the amount has a public setter with no range check.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class CurrencyProperty
    {
        [SerializeField]
        private Currency type;
        [SerializeField]
        private int amount;

        public CurrencyProperty(Currency type, int amount)
        {
            this.type = type;
            this.amount = amount;
        }

        public Currency Type => type;

        public int Amount
        {
            get => amount;
            set => amount = value;
        }
    }
}
