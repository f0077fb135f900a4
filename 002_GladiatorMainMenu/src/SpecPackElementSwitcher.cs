/*
 * Shows either the special pack element or the game progress element, never both. The pack is
 * shown only to players with no completed non-consumable purchases. Even then, it appears only
 * when the top of MainMenuManager's window stack is one of the listed panels, or, with an empty
 * stack, when the remote setting UseAlterShowModeForSpecPackBtn is true. The choice is recomputed
 * on enable, on window switches, when InAppsManager raises OnEndManager, and when remote settings
 * update.
 */
using Game.Framework;
using GladiatorMainMenu;
using UnityEngine;
using UnityEngine.Purchasing;

public class SpecPackElementSwitcher : MonoBehaviour
{
    [SerializeField]
    private GameObject _specPack;
    [SerializeField]
    private GameObject _gameProgress;

    [SerializeField]
    private RectTransform[] _panelsToShowSpecPack = new RectTransform[0];

    private void OnEnable()
    {
        // Requests fresh remote settings; the result arrives later through Updated, which reruns
        // the check.
        RemoteSettings.ForceUpdate();
        RemoteSettings.Updated += OnRemoteUpdated;

        OnPanelSwitch();
        MainMenuManager.OnSwitchActiveWindow += OnPanelSwitch;
        InAppsManager.OnEndManager += OnPanelSwitch;
    }

    private void OnDisable()
    {
        MainMenuManager.OnSwitchActiveWindow -= OnPanelSwitch;
        InAppsManager.OnEndManager -= OnPanelSwitch;
        RemoteSettings.Updated -= OnRemoteUpdated;
    }

    private void OnRemoteUpdated()
    {
        OnPanelSwitch();
    }

    private void OnPanelSwitch()
    {
        bool isCurrentPanelAllowedToShowSpecPack = false;
        if (GameData.GetGameData().ComplitedNonConcumeblePurchases.Count == 0)
        {
            if (MainMenuManager.WindowPrefubsStack.Count > 0)
            {
                foreach (RectTransform specPack in _panelsToShowSpecPack)
                {
                    // This compares by reference against the prefab at the top of the stack.
                    if (MainMenuManager.WindowPrefubsStack.Peek() == specPack)
                    {
                        isCurrentPanelAllowedToShowSpecPack = true;
                        break;
                    }
                }
            }
            else if (RemoteSettings.GetBool("UseAlterShowModeForSpecPackBtn", false))
            {
                isCurrentPanelAllowedToShowSpecPack = true;
            }
            else
            {
                isCurrentPanelAllowedToShowSpecPack = false;
            }
        }
        _specPack.SetActive(isCurrentPanelAllowedToShowSpecPack);
        _gameProgress.SetActive(!isCurrentPanelAllowedToShowSpecPack);
    }
}
