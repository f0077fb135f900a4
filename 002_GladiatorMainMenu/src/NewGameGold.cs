/*
 * Grants starting gold once. A PlayerPrefs flag marks the grant as done, and the component removes
 * itself either way.
 */
using UnityEngine;
using GladiatorMainMenu;

public class NewGameGold : MonoBehaviour
{
    [SerializeField] private int _startGold = 110;

    // Use this for initialization
    void Start()
    {
        CheckNewGame();
    }

    void CheckNewGame()
    {
        // GetInt returns 0 for a missing key, so the first run takes the grant branch.
        int number = PlayerPrefs.GetInt("NewGameCheck");

        if (number > 0)
        {
            Destroy(this);
            return;
        }
        else
        {
            StaticCharacterCustomizator.Unload();

            GameData.GetGameData().CurrentGold += _startGold;

            StaticCharacterCustomizator.Save();

            PlayerPrefs.SetInt("NewGameCheck", 1);
            Destroy(this);
        }
    }

}
