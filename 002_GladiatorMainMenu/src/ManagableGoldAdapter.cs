/*
 * Int property over the saved gold; each set updates GameData and saves it immediately.
 */
using UnityEngine;

public class ManagableGoldAdapter : MonoBehaviour
{
    public int CurrentGold
    {
        get { return GameData.GetGameData().CurrentGold; }
        set { GameData.GetGameData().CurrentGold = value; GameData.GetGameData().Save(); }
    }
}
