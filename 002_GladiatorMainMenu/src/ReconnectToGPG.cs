/*
 * Hides its object unless the game runs on the platform chosen in the editor. CheckAuthorization
 * only switches to the main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReconnectToGPG : MonoBehaviour 
{
	[SerializeField]
	RuntimePlatform platform;

	void Start () 
	{
		if(platform == Application.platform)
		{
			return;
		}

		gameObject.SetActive(false);
	}

	public void CheckAuthorization()
	{
		SceneSwitcher.SwitchScene(Scene.MainMenu);
	}

}
