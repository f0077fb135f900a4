/*
 * Shows the remaining tournament time in a UI Text, rebuilt every frame from PlayerDataManager and
 * truncated to whole seconds.
 */
using Game.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

public class DurationTournamentTimerText : MonoBehaviour
{
    Text textTimer;
    void Awake()
    {
        textTimer = GetComponent<Text>();
    }
    void Update()
    {
        textTimer.text = ConvertToString((int)PlayerDataManager.AvailableTournamentTimeLeft());
    }
    /// <summary>
    /// The thresholds are strict. Over a day shows days, hours and minutes, and over an hour shows
    /// hours and minutes with localized units: 5400 s gives 1 hour 30 min. Anything shorter is
    /// mm:ss, so 125 s gives "02:05".
    /// </summary>
    string ConvertToString(int seconds)
    {
        System.TimeSpan t = new System.TimeSpan(0, 0, seconds);
        if (t.TotalDays > 1)
        {
            return string.Format("{0}{1} {2}{3} {4}{5}", t.Days, XLocalization.Get("Tournament@time@day"), t.Hours, XLocalization.Get("Tournament@time@hour"), t.Minutes, XLocalization.Get("Tournament@time@min"));
        }
        else if (t.TotalHours > 1)
        {
            return string.Format("{0}{1} {2}{3}", t.Hours, XLocalization.Get("Tournament@time@hour"), t.Minutes, XLocalization.Get("Tournament@time@min"));
        }
        else
        {
            return string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
        }
    }
}
