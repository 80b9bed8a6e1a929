using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Schedules the device's local notifications; here each one is recorded and printed. At most one
/// notification of a type is pending: scheduling again cancels the earlier one.
/// </summary>
public static class LocalNotificationManager {
	public enum NotificationType {
		OfflineCoinCapReached,
		EnoughCoinForNextPrestigeLevel
	}

	private static Dictionary<NotificationType, string> scheduledNotifications = new Dictionary<NotificationType, string>();

	public static void ScheduleLocalNotification(NotificationType type, string title, string message, DateTime fireTime) {
		if (scheduledNotifications.ContainsKey(type)) {
			Debug.Log("Local notification cancelled: " + scheduledNotifications[type]);
		}

		string notification = type + " at " + fireTime.ToString("yyyy-MM-dd HH:mm:ss") + ": " + title + " - " + message;
		scheduledNotifications[type] = notification;
		Debug.Log("Local notification scheduled: " + notification);
	}
}
