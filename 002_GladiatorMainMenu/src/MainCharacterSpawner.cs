/*
 * Loads the customized player character into the scene at this object's position and rotation as
 * soon as the component awakes.
 */
using BattleGenerator;
using UnityEngine;
using AdapterRPGtoTPC;
using TPC_Controller;
using DZ_RPG_Engine;

public class MainCharacterSpawner : MonoBehaviour
{	
    void Awake()
    {
        StaticCharacterCustomizator.LoadCharOnScene(transform.position, transform.rotation);
    }

    void Update()
    {
    }
}
