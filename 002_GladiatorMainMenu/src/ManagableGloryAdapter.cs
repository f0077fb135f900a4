/*
 * Exposes the saved arena glory as an int property; each set writes it into GameData and saves at
 * once.
 */
using UnityEngine;

public class ManagableGloryAdapter : MonoBehaviour
{
    public int CurrentGlory
    {
        get { return GameData.GetGameData().CurrentArenaGlory; }
        set
        {
            GameData.GetGameData().CurrentArenaGlory = value;
            GameData.GetGameData().Save();
        }
    }
}
