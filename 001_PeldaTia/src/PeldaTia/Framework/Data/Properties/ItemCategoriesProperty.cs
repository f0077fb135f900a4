/*
 * A serializable pair of an item's category flags and its equipment slots. Both default to None
 * and are read-only from code, so only serialized data sets them.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class ItemCategoriesProperty
    {
        [SerializeField]
        private ItemCategories categories = ItemCategories.None;
        [SerializeField]
        private EquipmentSlots equipmentSlots = EquipmentSlots.None;

        public ItemCategories Categories => categories;

        public EquipmentSlots EquipmentSlots => equipmentSlots;
    }
}
