/*
 * Spawns the info panel prefab under the object named mainWindow.
 */
using UnityEngine;

public class InfoPanelButton : MonoBehaviour 
{
	[SerializeField]
	GameObject _infoPanelPrefab;

	public void ShowInfoPanel()
	{
		Transform _trNeedPanel = GameObject.Find("mainWindow").transform;
		Instantiate (_infoPanelPrefab, _trNeedPanel);
	}
}
