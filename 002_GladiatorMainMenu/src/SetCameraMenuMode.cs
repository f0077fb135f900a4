/*
 * Switches the armory camera to its start view when this object starts.
 */
using UnityEngine;
public class SetCameraMenuMode : MonoBehaviour
{
	private void Start()
	{
		ArmoryMenuCameraController.Instance.OnStartCamera();
	}
	private void Update()
	{
		
	}
}
