/*
 * Writes the localized name of DeathMatchSettings.DifficultMultiplier into the Text on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BattleGenerator
{
    public class DeathmatchDificultShower : MonoBehaviour
    {
        Text _text;


        /// <summary>
        /// Fills the text once at start; Show has to be called again after the difficulty changes.
        /// </summary>
        void Start()
        {
            _text = GetComponent<Text>();
            Show();
        }

        void Update()
        {
        }

        public void Show()
        {
            // Any value other than 1, 2 or 3 leaves the text unchanged.
            switch (DeathMatchSettings.DifficultMultiplier)
            {
                case 1:
                    _text.text = XLocalization.Get("difficultLow");
                    break;
                case 2:
                    _text.text = XLocalization.Get("difficultMedium");
                    break;
                case 3:
                    _text.text = XLocalization.Get("difficultHeight");
                    break;
            }

        }
    }
}
