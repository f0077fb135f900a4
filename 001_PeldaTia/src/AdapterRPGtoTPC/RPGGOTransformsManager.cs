/*
 * A static map from scene transforms to the RPG objects they show, shared by every adapter that
 * registers or looks up objects. Add overwrites an existing entry for the same transform, and
 * Remove of an unknown transform does nothing.
 */
using System.Collections.Generic;
using DZ_RPG_Engine;
using UnityEngine;

namespace AdapterRPGtoTPC
{
    /// <summary>
    /// Which RPG object stands for which scene object. A null or unknown transform finds nothing.
    /// </summary>
    public static class RPGGOTransformsManager
    {
        private static Dictionary<Transform, RPGGameObject> _rpgObjects = new Dictionary<Transform, RPGGameObject>();

        public static RPGGameObject GetRPGGO(Transform transform)
        {
            RPGGameObject rpgGameObject;
            TryGetRPGGO(transform, out rpgGameObject);
            return rpgGameObject;
        }

        public static bool TryGetRPGGO(Transform transform, out RPGGameObject rpgGameObject)
        {
            rpgGameObject = null;
            // The null check is needed because a Dictionary throws on a null key.
            return transform != null && _rpgObjects.TryGetValue(transform, out rpgGameObject);
        }

        public static void Add(Transform transform, RPGGameObject rpgGameObject)
        {
            _rpgObjects[transform] = rpgGameObject;
        }

        public static void Remove(Transform transform)
        {
            _rpgObjects.Remove(transform);
        }

        public static Transform GetTransform(RPGGameObject rpgGameObject)
        {
            // Linear search: if one RPG object sits under several transforms, whichever comes
            // first in enumeration order is returned.
            foreach (KeyValuePair<Transform, RPGGameObject> pair in _rpgObjects)
            {
                if (pair.Value == rpgGameObject)
                    return pair.Key;
            }
            return null;
        }

        public static RPGGameObject[] GetAllRPG()
        {
            // Returns a snapshot array, so later Add or Remove calls do not change it.
            return new List<RPGGameObject>(_rpgObjects.Values).ToArray();
        }
    }
}
