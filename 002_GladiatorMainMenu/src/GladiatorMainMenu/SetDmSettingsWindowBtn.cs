/*
 * Sets the static DMSettings.FirstLaunch flag to true whenever the attached Button is clicked;
 * nothing else happens here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    public class SetDmSettingsWindowBtn : MonoBehaviour
    {
        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(Show);
        }

        private void Show()
        {
            DMSettings.FirstLaunch = true;
        }
    }
}
