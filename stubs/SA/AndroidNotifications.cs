// Stands in for Stan's Assets Android local notifications (AndroidNotificationManager, AndroidNotificationBuilder): kept in a list and printed.
using System.Collections.Generic;
using UnityEngine;

public class AndroidNotificationBuilder
{
	public class NotificationColor
	{
		public NotificationColor(Color color)
		{
		}
	}

	public int Id { get; private set; }
	public string Title { get; private set; }
	public string Message { get; private set; }
	/// <summary>Delay in seconds.</summary>
	public int Time { get; private set; }

	public AndroidNotificationBuilder(int id, string title, string message, int time)
	{
		Id = id;
		Title = title;
		Message = message;
		Time = time;
	}

	// Looks of the notification: nothing is shown here, so they are not kept.
	public void ShowIfAppIsForeground(bool show) { }
	public void SetIconName(string name) { }
	public void SetLargeIcon(string name) { }
	public void SetChannelId(string id) { }
	public void SetChannelName(string name) { }
	public void SetColor(NotificationColor color) { }
}

public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
	/// <summary>Notifications waiting to be shown.</summary>
	public readonly List<AndroidNotificationBuilder> Scheduled = new List<AndroidNotificationBuilder>();

	/// <summary>The app is never opened from a notification here, so there is no launch id to load.</summary>
	public void LocadAppLaunchNotificationId()
	{
	}

	public void ScheduleLocalNotification(AndroidNotificationBuilder notification)
	{
		Scheduled.Add(notification);
		EngineHost.Print("Notification scheduled #" + notification.Id + " in " + notification.Time + " s: " + notification.Title + " - " + notification.Message);
	}

	public void CancelAllLocalNotifications()
	{
		if (Scheduled.Count > 0)
			EngineHost.Print("Notifications cancelled: " + Scheduled.Count);
		Scheduled.Clear();
	}

	// No launcher icon here to show a badge on.
	public void SetNotificationBadge(int value)
	{
	}
}
