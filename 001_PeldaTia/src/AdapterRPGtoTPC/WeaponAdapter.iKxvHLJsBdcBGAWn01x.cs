/*
 * Registers a Weapon with RPGGOTransformsManager under this transform, built from the object's
 * starting pose, its serialized _weaponType and its power. The entry is removed when the object is
 * destroyed.
 */
using DZ_RPG_Engine;
using System.Collections.Generic;
using UnityEngine;
using PeldaTia;
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;

namespace AdapterRPGtoTPC
{
    public class WeaponAdapter : MonoBehaviour
    {
        Weapon _weaponRPGObject;
        [SerializeField]
        WeaponType _weaponType;
        [SerializeField]
        float power = 1f;

        void Start()
        {
            _weaponRPGObject = new Weapon(transform.position, transform.rotation, _weaponType, 0, this.power, 1f);
            RPGGOTransformsManager.Add(this.transform, _weaponRPGObject);
        }

        void OnDestroy()
        {
            RPGGOTransformsManager.Remove(this.transform);
        }
    }
}
