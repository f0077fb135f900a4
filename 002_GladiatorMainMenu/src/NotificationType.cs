/// <summary>
/// Kinds of reminder, stored in a RuntimeNotification's TypeId field.
/// </summary>
public enum NotificationType
{
    adsInApp,
    starterPackInApp
}
