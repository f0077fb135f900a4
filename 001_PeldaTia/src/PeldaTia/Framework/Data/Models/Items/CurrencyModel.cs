/*
 * Wraps one currency type, stored as an int for serialization and cast to the Currency enum on
 * every read; an undefined number comes back as an unnamed enum value.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
	[Serializable]
	public class CurrencyModel
	{
	    [SerializeField] private int currencyType;

		public CurrencyModel()
		{
			InitModel();
		}

	    public Currency CurrencyType
	    {
	        get { return (Currency) currencyType; }
	        set { currencyType = (int) value; }
	    }

        public void InitModel()
        {
	        
        }
    }
}
