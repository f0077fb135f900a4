	/*
	 * On Start, places the main character at this transform with full health and faction mask 1
	 * and spawns it, then tags its head bone as "Player".
	 */
	using UnityEngine;
	using TPC_Controller.DZInteractiveObject;
	using DZ_RPG_Engine;
	using AdapterRPGtoTPC;

	public class PlayerSpawnPoint : MonoBehaviour {
		// Use this for initialization
		void Start () 
		{
			Spawn (GameData.GetGameData().MainCharacter);
		}

		public void Spawn(HumanCharacter humanData)
		{
			humanData.FractionMask = 1;
			humanData.Position = transform.position;
			humanData.Orientation = transform.rotation;
			humanData.CurrentHealth = humanData.MaxHealth;

			InteractiveObject character = SpawnerRPGObjects.Spawn (humanData);

            // Searches the spawned character's parent hierarchy, skipping inactive objects, and
            // tags only the first "mixamorig:Head" that has a Rigidbody.
            Transform[] allObjects = character.ObjTransform.parent.GetComponentsInChildren<Transform>();
            foreach (var obj in allObjects)
            {
                if (obj.name == "mixamorig:Head" && obj.GetComponent<Rigidbody>() != null)
                {
                    obj.gameObject.tag = "Player";
                    break;
                }
            }
		}
		
		// Update is called once per frame
		void Update () {
			
		}
	}
