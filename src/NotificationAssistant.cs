/*
 * Schedules a local notification titled with the product name, whose body is the localized text
 * keyed by the enum member's name, so noti_hourly reads "noti_hourly".
 */
using System;
using EasyMobile;
using UnityEngine;

public enum NotiType
{
    noti_hourly,
}

public class NotificationAssistant : MonoBehaviour
{
    public static NotificationAssistant main;

    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// Schedules the localized text of the type, seconds from now.
    /// </summary>
    public void SendNotification(NotiType type, int seconds)
    {
        var content = new NotificationContent();
        content.title = Application.productName;
        content.body = LocalizationAssistant.main[type.ToString()];
        Notifications.ScheduleLocalNotification(TimeSpan.FromSeconds(seconds), content);
    }
}
