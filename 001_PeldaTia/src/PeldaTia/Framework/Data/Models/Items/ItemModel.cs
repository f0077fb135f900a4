/*
 * Shop data for an item: categories, an old index string, required league, price with its
 * currency, and a tutorial flag. The constructor runs InitModel, so a new item starts with its own
 * ItemCategoriesProperty and Currency.None.
 */
using System;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
	[Serializable]
	public class ItemModel
	{
	    [SerializeField]
	    private ItemCategoriesProperty itemCategories;
        [SerializeField]
        private string oldIndexItem;
        [SerializeField]
        private int requireLeague;
        [SerializeField]
        private int price;
        [SerializeField]
        private Currency currency = Currency.None;
        [SerializeField]
        private bool isTutorial = false;

        public ItemModel()
		{
			InitModel();
		}

	    public ItemCategoriesProperty ItemCategories => itemCategories;

        public string OldIndexItem
	    {
	        get => oldIndexItem;
	        set => oldIndexItem = value;
	    }

        public int RequireLeague
	    {
	        get => requireLeague;
	        set => requireLeague = value;
	    }

        public int Price
	    {
	        get => price;
	        set => price = value;
	    }

        public Currency Currency
	    {
	        get => currency;
	        set => currency = value;
	    }

        public bool IsTutorial
        {
            get => isTutorial;
            set => isTutorial = value;
        }

        public void InitModel()
        {
	        // Replaces the categories with a new object, discarding any categories already set.
	        // ItemCategories has no setter, so from code this is the only way to replace them.
	        itemCategories = new ItemCategoriesProperty();
        }
    }
}
