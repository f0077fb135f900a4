/*
 * Serializable pair of an integer id and the EntityCategories value it belongs to.
 */
using System;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class IdProperty : TupleDuoBlueprint<int, EntityCategories>
    {
        public IdProperty()
        {
        }

        public IdProperty(int id, EntityCategories category) : base(id, category)
        {
        }
    }
}
