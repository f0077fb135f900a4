using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// One entry point for the game's analytics events
/// </summary>
public static class MediatorUnityAnalytics
{
    public static void SendEvent(string eventName, Dictionary<string, object> parameters)
    {
        Analytics.CustomEvent(eventName, parameters ?? new Dictionary<string, object>());
    }
}
