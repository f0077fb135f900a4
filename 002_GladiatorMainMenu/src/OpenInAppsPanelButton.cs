using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On click transferes parameter about shop generating to InAppsManager and generates shop.
/// </summary>
public class OpenInAppsPanelButton : MonoBehaviour, IPointerClickHandler 
{
	public Transform Prefub;

	public bool ShowDeficit;

	public void OnPointerClick(PointerEventData eventData)
	{
		InAppsManager.showDificitGoldMessage = ShowDeficit;

		Instantiate(Prefub);
	}
}
