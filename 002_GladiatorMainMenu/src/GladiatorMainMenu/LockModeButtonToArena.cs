/*
 * Drives the arena mode menu button: Start shows the unlocked or locked sprite according to
 * ManagerModeLocker, and a click opens the arena window when the mode is available, otherwise a
 * localized dialog whose confirm button opens the alternative window.
 */
using Game.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    public class LockModeButtonToArena : MonoBehaviour
    {
        [SerializeField]
        private RectTransform primaryWindowPrefab;
        [SerializeField]
        private RectTransform alterWindowPrefab;
        [SerializeField]
        private Image imageToLock;
        [SerializeField]
        private Sprite lockSprite;
        [SerializeField]
        private Sprite unlockSprite;

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(Show);
            // The sprite is set only once here, so it does not change if the mode unlocks while
            // this object is alive.
            imageToLock.sprite = ManagerModeLocker.IsAvailableArenaMode() ? unlockSprite : lockSprite;
        }

        private void Show()
        {
            if (ManagerModeLocker.IsAvailableArenaMode())
            {
                MainMenuManager.Inst.ShowWindow(primaryWindowPrefab);
            }
            else
            {
                MessagesManager.ShowDialog(XLocalization.Get("Arena"),
                                           XLocalization.Get("arena@closed"),
                                           XLocalization.Get("storygoto"), OnClickOkMessagePanel);
            }
        }

        private void OnClickOkMessagePanel()
        {
            MainMenuManager.Inst.ShowWindow(alterWindowPrefab);
        }
    }
}
