// Stand-in for the Android local-notification plugin: scheduled notifications are kept in a static list (one per id,
// as the device keeps them) instead of being handed to the OS.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public class Scheduled
    {
        public int Id;
        public TimeSpan Delay;
        public DateTime FireTime;
        public string Title;
        public string Message;
    }

    public static readonly List<Scheduled> Notifications = new List<Scheduled>();

    public static void SendNotification(int id, TimeSpan delay, string title, string message, Color32 bgColor,
        bool sound, bool vibrate, bool lights, string bigIcon)
    {
        CancelNotification(id);
        Notifications.Add(new Scheduled { Id = id, Delay = delay, FireTime = DateTime.Now + delay, Title = title, Message = message });
    }

    public static void CancelNotification(int id) { Notifications.RemoveAll(n => n.Id == id); }
}
