using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The reminders the game can send: per type, the localization keys of title and text
/// </summary>
public class AppNotification : ScriptableObject
{
    [Serializable]
    public class NotificationBase
    {
        public NotificationType Type;
        public string Title;
        public string Text;
    }

    private static AppNotification instance;

    public List<NotificationBase> Notifications = new List<NotificationBase>();

    public static AppNotification Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<AppNotification>("AppNotification");
            }
            return instance;
        }
    }
}
