/*
 * Flashes the store button when the current league number exceeds the value saved in PlayerPrefs
 * at the previous check. It then saves the current number, so the flash appears once per league
 * increase. For example, saved 2 and current 3 starts the flash. The next check sees 3 against 3
 * and stops it.
 */
using UnityEngine;

public class StoreFlashActivator : MonoBehaviour
{
    private int _currentSavedLiga = 0;
    private int _checkLiga = 0;

    private ButtonFlasher _buttonFlasher;

    // Start is called before the first frame update
    void Start()
    {
        Check();
    }

    public void Check()
    {
        // Without a ButtonFlasher nothing is read or saved, so the stored league is left
        // unchanged.
        _buttonFlasher = GetComponent<ButtonFlasher>();

        if (_buttonFlasher != null)
        {
            _currentSavedLiga = PlayerPrefs.GetInt("CurrentSavedLiga");

            if (_currentSavedLiga - 1 < 0)
            {
                PlayerPrefs.SetInt("CurrentSavedLiga", 0);
            }

            _checkLiga = BattleGenerator.TournamentAdapterStatic.GetCurrentLigaNum();

            if (_currentSavedLiga < _checkLiga)
            {
                _buttonFlasher.FlashEnable();
            }
            else
            {
                _buttonFlasher.FlashDisable();
            }

            PlayerPrefs.SetInt("CurrentSavedLiga", _checkLiga);
        }
    }
}
