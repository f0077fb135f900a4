/*
 * Loads the character at this object's pose, then, starting after one second, equips a random
 * asset every two seconds.
 */
using DZ_RPG_Engine;
using UnityEngine;

public class TestCharacterC : MonoBehaviour {

    void Start () {
        StaticCharacterCustomizator.LoadCharOnScene(transform.position, transform.rotation);
        InvokeRepeating("Work",1 ,2);
    }

    void Work()
    {
        var all = RPGObjectsAsset.Instance.GetAll();
        StaticCharacterCustomizator.ClothObject(all[Random.Range(0, all.Length)]);
    }
}
