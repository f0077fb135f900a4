/*
 * Displays the seconds until the next tournament energy as mm:ss, and makes the text fully
 * transparent at zero.
 */
using Game.Framework.Systems;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    public class TicketTimerText : MonoBehaviour
    {
        Text textTimer;
        void Awake()
        {
            textTimer = GetComponent<Text>();
            Update();
        }
        void Update()
        {
            int secondsLeft = (int)PlayerDataManager.TimeLeftTournamentEnergy();
            SetTextAlpha(secondsLeft == 0 ? .0f : 1f);
            textTimer.text = ConvertToString(secondsLeft);
        }
        string ConvertToString(int seconds)
        {
            // Minutes are not capped at 59, so 125 gives "02:05" and 3700 gives "61:40".
            return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }

        private void SetTextAlpha(float value)
        {
            // Skips the Color assignment when alpha is already within 0.01 of the target, so an
            // unchanged color is not reassigned every frame.
            if (Math.Abs(textTimer.color.a - value) < 0.01f)
                return;
            textTimer.color = new Color(textTimer.color.r, textTimer.color.g, textTimer.color.b, value);
        }
    }
}
