// Stands in for Stan's Assets Android local notifications (AndroidNotificationManager, AndroidNotificationBuilder): kept in lists and printed.
using System.Collections.Generic;
using UnityEngine;

public class AndroidNotificationBuilder
{
	public class NotificationColor
	{
		public Color Value { get; private set; }

		public NotificationColor(Color color)
		{
			Value = color;
		}
	}

	public int Id { get; private set; }
	public string Title { get; private set; }
	public string Message { get; private set; }
	/// <summary>Delay in seconds.</summary>
	public int Time { get; private set; }
	public bool ShowIfAppForeground { get; private set; }
	public string IconName { get; private set; }
	public string LargeIcon { get; private set; }
	public string ChannelId { get; private set; }
	public string ChannelName { get; private set; }
	public NotificationColor Color { get; private set; }

	public AndroidNotificationBuilder(int id, string title, string message, int time)
	{
		Id = id;
		Title = title;
		Message = message;
		Time = time;
	}

	public void ShowIfAppIsForeground(bool show) { ShowIfAppForeground = show; }
	public void SetIconName(string name) { IconName = name; }
	public void SetLargeIcon(string name) { LargeIcon = name; }
	public void SetChannelId(string id) { ChannelId = id; }
	public void SetChannelName(string name) { ChannelName = name; }
	public void SetColor(NotificationColor color) { Color = color; }
}

public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
	/// <summary>Notifications waiting to be shown.</summary>
	public readonly List<AndroidNotificationBuilder> Scheduled = new List<AndroidNotificationBuilder>();
	/// <summary>Notifications cancelled before being shown.</summary>
	public readonly List<AndroidNotificationBuilder> Cancelled = new List<AndroidNotificationBuilder>();
	public int Badge { get; private set; }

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
		Cancelled.AddRange(Scheduled);
		Scheduled.Clear();
	}

	public void SetNotificationBadge(int value)
	{
		Badge = value;
	}
}
