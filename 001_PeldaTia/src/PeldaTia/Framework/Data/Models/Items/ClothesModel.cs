/*
 * Serializable clothing data: a helmet GameObject reference, plus weight and armor power that both
 * default to 1. The constructor calls InitModel, whose body is empty.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
	[Serializable]
	public class ClothesModel
	{
	    [SerializeField] 
        private GameObject helmetGameObject;
	    [SerializeField] 
	    private float weight = 1;
	    [SerializeField] 
	    private float armorPower = 1;
        [SerializeField] 
        private int indexOldAsset = 1;

		public ClothesModel()
		{
			InitModel();
		}

	    public float Weight
	    {
	        get => weight;
	        set => weight = value;
	    }

        public float ArmorPower
	    {
	        get => armorPower;
	        set => armorPower = value;
	    }

        public GameObject HelmetGameObject
	    {
	        get => helmetGameObject;
	        set => helmetGameObject = value;
	    }

        public void InitModel()
        {
	        
        }
    }
}
