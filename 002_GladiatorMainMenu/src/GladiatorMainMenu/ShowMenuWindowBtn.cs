/*
 * Opens the configured window prefab through MainMenuManager when the attached Button is clicked;
 * clicking again while it is on top does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    public class ShowMenuWindowBtn : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _windowPrefub;

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(Show);
        }

        private void Show()
        {
            MainMenuManager.Inst.ShowWindow(_windowPrefub);
        }
    }
}
