/*
 * Serializable pair mapping an integer id to a prefab GameObject.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class PrefabProperty : TupleDuoBlueprint<int, GameObject>
    {
        public PrefabProperty()
        {
        }

        public PrefabProperty(int id, GameObject prefab) : base(id, prefab)
        {
        }
    }
}
