using System;

/// <summary>
/// A reminder waiting to be handed to the device
/// </summary>
public class RuntimeNotification
{
    public NotificationType TypeId;
    public DateTime DateTimeNotification;
}
