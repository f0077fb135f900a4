/*
 * Deletes all PlayerPrefs and saves that deletion, clears GameData, then reloads the scene at
 * build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ManagablePlayerPrefsAdapter : MonoBehaviour
{
    public void ClearProgressAndRestartGame()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        GameData.Clear();
        SceneManager.LoadScene(0);
    }
}
