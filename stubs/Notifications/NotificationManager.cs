// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications), the device's
// notifications: it keeps the list of scheduled notifications, and CancelAll clears it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Event, Message, Star }

    public static class NotificationManager
    {
        public static readonly List<(TimeSpan delay, string title, string message)> scheduled = new List<(TimeSpan, string, string)>();

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            scheduled.Add((delay, title, message));
            Debug.Log("Notification in " + delay.TotalSeconds + " s: " + title + " / " + message);
            return scheduled.Count;
        }

        public static void CancelAll() { scheduled.Clear(); }
    }
}
