/*
 * Opens the special-pack window on pointer release. If the in-app window is on top of
 * MainMenuManager's stack, it first goes back and waits for InAppsManager.OnEndManager, then
 * spawns the pack. One-shot handlers follow the pack's own in-app session and show the hidden menu
 * panel again when it ends. Each handler removes itself before adding the next, so every step runs
 * once per click.
 */
using GladiatorMainMenu;
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnShowSpecPackes : MonoBehaviour, IPointerUpHandler
{
	[SerializeField]
	private GameObject _specPackPrefub;

	[SerializeField]
	private RectTransform _menuPanelPrefubToHide;

	private void Start()
	{

	}

	private void Update()
	{

	}



	#region IPointerUpHandler implementation
	public void OnPointerUp(PointerEventData eventData)
	{
		var isInAppsWindow = InAppsManager.Instance != null
			&& MainMenuManager.WindowPrefubsStack.Count > 0
			&& MainMenuManager.WindowPrefubsStack.Peek() == _menuPanelPrefubToHide;

		if (isInAppsWindow)
		{
			InAppsManager.OnEndManager += OnInAppWindowClosed;
			MainMenuManager.Inst.ShowPrevWindow();
		}
		else
		{
			Instantiate(_specPackPrefub);
		}
	}
	#endregion

	void OnInAppWindowClosed()
	{
		InAppsManager.OnEndManager -= OnInAppWindowClosed;
		InAppsManager.OnStartManager += OnInAppWindowOpenedSpecPack;

		Instantiate(_specPackPrefub);
	}

	void OnInAppWindowOpenedSpecPack()
	{
		InAppsManager.OnStartManager -= OnInAppWindowOpenedSpecPack;
		InAppsManager.OnEndManager += OnInAppWindowClosedSpecPack;
	}

	void OnInAppWindowClosedSpecPack()
	{
		InAppsManager.OnEndManager -= OnInAppWindowClosedSpecPack;

		MainMenuManager.Inst.ShowWindow(_menuPanelPrefubToHide, null);
	}
}
