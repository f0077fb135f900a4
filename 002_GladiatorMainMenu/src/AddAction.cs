/*
 * Registers an "Add Notify" action in the Lunar Console that calls
 * NotifyController.SetNotificationStatic with adsInApp and 30.
 */
using System;
using LunarConsolePlugin;
using UnityEngine;

public class AddAction : MonoBehaviour
{
    private static Action se;


    private void Start()
    {
        LunarConsole.RegisterAction("Add Notify", () =>
        {
            NotifyController.SetNotificationStatic(NotificationType.adsInApp, 30);
        } );
    }
}
