/*
 * Base weapon data: category, wielding type, weight and length, with the last two defaulting to 1.
 * The constructor calls InitModel, which makes a new weapon a one-handed sword. Unity
 * deserialization then overwrites these with saved values.
 */
using System;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    
	[Serializable]
	public class WeaponModelBase
	{
	    [SerializeField] 
	    private WeaponCategories category;
        [SerializeField] 
	    private WieldingTypes wieldingType;	    
        [SerializeField] 
	    private float weight = 1;	    
        [SerializeField] 
	    private float length = 1;

		public WeaponModelBase()
		{
			InitModel();
		}

	    public WeaponCategories Category
	    {
	        get => category;
	        set => category = value;
	    }

        public WieldingTypes WieldingType
	    {
	        get => wieldingType;
	        set => wieldingType = value;
	    }

        public float Weight
	    {
	        get => weight;
	        set => weight = value;
	    }

        public float Length
	    {
	        get => length;
	        set => length = value;
	    }

        /// <summary>
        /// Resets only category and wielding type; weight and length keep their current values.
        /// </summary>
        public void InitModel()
        {
	        category = WeaponCategories.Swords;
	        wieldingType = WieldingTypes.OneHanded;
        }
    }
}
