/*
 * Hides listed objects for players outside the EU and lets a player withdraw consent: Withdraw
 * stores Rejected and reloads the main menu, so the Rejected handling in GdprDialog applies next
 * time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GdprWithdraw : MonoBehaviour {

	public GameObject[] HideIfNotGdpr;

    void Start()
    {
        if (PlayerPrefs.GetInt("GdprState") == (int)GdprState.NotEuCountry)
        {
            foreach (var obj in HideIfNotGdpr)
            {
                obj.SetActive(false);
            }
        }
    }

	public void Withdraw()
	{
        PlayerPrefs.SetInt("GdprState", (int)GdprState.Rejected);
        SceneSwitcher.SwitchScene(Scene.MainMenu);
    }
    public void OpenPrivacyPolicy()
    {
        Application.OpenURL("http://privacy.example/PrivacyPolicy.pdf");
    }
}
