/*
 * Keeps reminder notifications per type in memory and hands them to the device only while the app
 * is paused. The first OnEnable loads future times from PlayerPrefs; OnEnable and regaining focus
 * cancel scheduled device notifications. Pausing schedules every future reminder and saves its time
 * under a key per type, and cancelling a type deletes its key. Game code goes through the static
 * wrappers, which create a persistent controller object on first use if none exists yet.
 */
using System;
using System.Collections.Generic;
using static AppNotification;
using Game.Framework.Systems;
using UnityEngine;

public class NotifyController : MonoBehaviour
{
    /// <summary>
    /// Pending reminders, at most one per type. The first load builds this list from PlayerPrefs.
    /// </summary>
    private List<RuntimeNotification> listNotification;

    private static NotifyController _instance;

    /// <summary>
    /// Set when InstanceController creates the object itself, so that object's Start keeps it
    /// instead of destroying it as a duplicate.
    /// </summary>
    private static bool isForceCreateInstance;

    private static NotifyController InstanceController
    {
        get
        {
            if (_instance == null)
            {
                var controller = new GameObject("NotificationController");
                _instance = controller.AddComponent<NotifyController>();
                isForceCreateInstance = true;
            }

            return _instance;
        }
    }

    // Use this for initialization
    private void Start()
    {
        // The first controller is kept across scene loads. A lazily created one is also kept, and
        // it resets the flag. Any later controller destroys itself.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (isForceCreateInstance)
        {
            DontDestroyOnLoad(gameObject);
            isForceCreateInstance = false;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Отменить нотификации
    /// </summary>
    private void DisableNotification()
    {
        // The first load makes the cancel cover everything saved at the last pause. Later calls
        // keep the list, so reminders set since then survive. Cancelled reminders stay in the
        // list, so the next pause schedules them again.
        if (listNotification == null) LoadNotication();
        foreach (var item in listNotification)
            LocalNotification.CancelNotification((int)item.TypeId);
    }

    private void OnEnable()
    {
        DisableNotification();
    }

    private void LoadNotication()
    {
        listNotification = new List<RuntimeNotification>();
        // Instance is AppNotification's static instance. Several entries can share a Type, so the
        // same key can be read more than once.
        foreach (var item in Instance.Notifications)
        {
            // A missing key falls back to the current time, which is not later than the check
            // below, so that type is normally skipped.
            var time = DateTime.Parse(PlayerPrefs.GetString(string.Format("TimeNotify_{0}", item.Type), DateTime.Now.ToString()));
            // Past times are dropped. A reminder saved for 10:00 and read at 10:05 gives -300
            // seconds.
            if ((time - DateTime.Now).TotalSeconds < 0) continue;
            var nitification = new RuntimeNotification();
            nitification.TypeId = item.Type;
            nitification.DateTimeNotification = time;
            listNotification.Add(nitification);
        }
    }

    private void SaveNotication()
    {
        foreach (var item in listNotification)
        {
            // Past reminders are not written. Their old keys stay, but loading filters them out by
            // the same past-time check.
            if ((item.DateTimeNotification - DateTime.Now).TotalSeconds < 0) continue;
            // Written with DateTime.ToString and read back with DateTime.Parse, both using the
            // current culture.
            PlayerPrefs.SetString(string.Format("TimeNotify_{0}", item.TypeId), item.DateTimeNotification.ToString());
            PlayerPrefs.Save();
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus) DisableNotification();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus) SendNotification();
    }

    /// <summary>
    /// Запланировать нотификации
    /// </summary>
    private void SendNotification()
    {
        foreach (var notification in listNotification)
            if ((notification.DateTimeNotification - DateTime.Now).TotalSeconds > 0)
            {
                // Picks one random entry among those of this type, so repeated reminders can vary
                // in title and text.
                var findAll = Instance.Notifications.FindAll(notificationBase => notificationBase.Type == notification.TypeId);
                var dataBase = findAll[UnityEngine.Random.Range(0, findAll.Count)];
                var title = XLocalization.Get(dataBase.Title);
                var text = XLocalization.Get(dataBase.Text);
                // The device id is the type cast to int, so each type has one device notification.
                // The delay is the remaining time: set at 12:00 with 3600 seconds and paused at
                // 12:20, it fires in 40 minutes.
                LocalNotification.SendNotification((int)notification.TypeId, notification.DateTimeNotification - DateTime.Now, title, text, new Color32(0xFF, 0xFF, 0xFF, 0xFF), true, true, true, "app_icon");
            }

        SaveNotication();
    }

    public static void SetNotificationStatic(NotificationType notificationType, int delay)
    {
        InstanceController.SetNotification(notificationType, delay);
    }

    /// <summary>
    /// Запланировать нотификацию
    /// </summary>
    /// <param name="notificationType">Тип нотификации (берётся из AppNotification)</param>
    /// <param name="delay">Сколько выслать уведомления через (секунды)</param>
    private void SetNotification(NotificationType notificationType, int delay)
    {
        // Removing first keeps one entry per type. Calls with 60 and then 120 leave only the
        // 120-second reminder.
        CancelNotification(notificationType);
        var notification = new RuntimeNotification { TypeId = notificationType, DateTimeNotification = DateTime.Now.AddSeconds(delay) };
        listNotification.Add(notification);
    }

    public static void CancelNotificationStatic(NotificationType notificationType)
    {
        InstanceController.CancelNotification(notificationType);
    }

    /// <summary>
    /// Отменить нотификацию по типу
    /// </summary>
    /// <param name="notificationType"></param>
    private void CancelNotification(NotificationType notificationType)
    {
        var result = listNotification.FindAll(notificationBase => notificationBase.TypeId == notificationType);
        // FindAll gives a separate list, so removing from listNotification does not change the
        // sequence being iterated.
        foreach (var runtimeNotification in result) listNotification.Remove(runtimeNotification);
        // The time saved at the last pause goes too, so the next start does not bring it back.
        PlayerPrefs.DeleteKey(string.Format("TimeNotify_{0}", notificationType));
    }

    public static RuntimeNotification GetNotificationStatic(NotificationType notificationType)
    {
        return InstanceController.GetNotification(notificationType);
    }

    /// <summary>
    /// Получить нотификацию по типу
    /// </summary>
    /// <param name="notificationType"></param>
    /// <returns></returns>
    private RuntimeNotification GetNotification(NotificationType notificationType)
    {
        // Returns the first entry of that type, or the default value when there is none.
        return listNotification.Find(notificationBase => notificationBase.TypeId == notificationType);
    }
}
