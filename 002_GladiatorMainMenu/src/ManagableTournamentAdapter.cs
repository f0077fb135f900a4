/*
 * Set IncreaseProgressAmount first, then IncreaseProgress applies it to tournament progress, saves
 * GameData and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ManagableTournamentAdapter : MonoBehaviour
{
    public int IncreaseProgressAmount { get; set; }

    public void IncreaseProgress()
    {
        BattleGenerator.TournamentAdapterStatic.IncreaseGameProgress(IncreaseProgressAmount);
        GameData.GetGameData().Save();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
