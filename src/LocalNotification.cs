/*
 * Schedules reminder notifications when the app goes to the background and cancels them when it
 * returns. Each TimerEntry's time and unit are turned into seconds. The entry is sent with the app
 * icon, using its own texts or localised values looked up by ID.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;
public class LocalNotification : MonoBehaviour {
	string textEnergy;
	public bool useLocalisation;
	public static LocalNotification instance;
	public TimerMap.TimerEntry[] notifications;

	void Awake()
	{
		instance = this;
		RegisterForNotif();
	}

	public void RegisterForNotif()
	{
	}

	public void UnRegisterForNotif()
	{
	}

	void ScheduleNotification(double seconds, string title, string description)  
	{
		NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(seconds), 
			title,
			description,
			new Color(0, 0.6f, 1, 0),
			NotificationIcon.Event);
	}

	void OnApplicationPause (bool isPause) {
		if (isPause) {
			// Cancelling first keeps repeated pauses from stacking duplicate reminders.
			CancelAllNotification ();
			SetNotification ();
		} else {
			CancelAllNotification ();
		}
	}

	public void SetNotification()
	{
		foreach (TimerMap.TimerEntry notif in notifications) {
			int secs = 0;
			if (notif.unit == TimerMap.TimerEntry.Unit.Hour) {
				// For example, 2 with unit Day gives 172800 seconds; Second, or any other unit,
				// uses the time unchanged.
				secs = (3600 * notif.time);
			} else if (notif.unit == TimerMap.TimerEntry.Unit.Day) {
				secs = (86400 * notif.time);
			} else if (notif.unit == TimerMap.TimerEntry.Unit.Week) {
				secs = (604800 * notif.time);
			} else {
				secs = notif.time;
			}

			if (!useLocalisation) {
				ScheduleNotification(secs, notif.title, notif.descriptions);
			} else {
				// Only the ID fields are used here; the entry's literal title and description are
				// ignored.
				ScheduleNotification(secs, LocalisationManager.GetValue(notif.title_ID_localised), LocalisationManager.GetValue(notif.descriptions_ID_localised));
			}
		}

	}

	void OpenByNotification()
	{
	}

	void ResetAppBadgeIcon()
	{

	}

	void CancelAllNotification()
	{
		NotificationManager.CancelAll ();
	}
}
