/*
 * Public handler that switches to the tutorial arena scene when called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialRestarter  : MonoBehaviour 
{

	public void RestartTutorila()
	{
		SceneSwitcher.SwitchScene(Scene.TutorialArena);
	}
}
