/*
 * Drops the cached game data when this object is destroyed, so the next GetGameData call reloads
 * it from the save file. Save writes the current data.
 */
using UnityEngine;

public class SerialTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    void OnDestroy()
    {
        GameData.Unload();
    }
	
    void Save()
    {
        GameData.GetGameData().Save();
    }
}
