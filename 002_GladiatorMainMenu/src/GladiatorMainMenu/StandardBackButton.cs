/*
 * Sends clicks of the required Button to MainMenuManager.ShowPrevWindow, so the active window's
 * IBackHandler can refuse; MainMenuManager.Inst must exist when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    [RequireComponent(typeof (Button))]
    public class StandardBackButton : MonoBehaviour
    {
        private Button button;

        private void Awake()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(StandardBack);
        }

        private void StandardBack()
        {
            MainMenuManager.Inst.ShowPrevWindow();
        }
    }
}
