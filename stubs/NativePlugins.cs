// Stand-in for VoxelBusters Native Plugins' local notifications (the phone's notification service; plain stand-in): keeps the scheduled list.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public enum eNotificationRepeatInterval { NONE, MINUTE, HOUR, DAY, WEEK, MONTH, YEAR }

	public class CrossPlatformNotification
	{
		public class iOSSpecificProperties
		{
			public bool HasAction;
			public string AlertAction;
		}

		public class AndroidSpecificProperties
		{
			public string ContentTitle;
			public string TickerText;
			public string LargeIcon;
		}

		public string AlertBody;
		public DateTime FireDate;
		public eNotificationRepeatInterval RepeatInterval;
		public string SoundName;
		public IDictionary UserInfo;
		public iOSSpecificProperties iOSProperties;
		public AndroidSpecificProperties AndroidProperties;
	}

	public class NotificationService
	{
#pragma warning disable 67 // no pushes arrive here
		public static event Action<string, string> DidFinishRegisterForRemoteNotificationEvent;
		public static event Action<CrossPlatformNotification> DidLaunchWithLocalNotificationEvent;
		public static event Action<CrossPlatformNotification> DidLaunchWithRemoteNotificationEvent;
		public static event Action<CrossPlatformNotification> DidReceiveLocalNotificationEvent;
		public static event Action<CrossPlatformNotification> DidReceiveRemoteNotificationEvent;
#pragma warning restore 67

		public List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification>();

		// Clears the ones already delivered (fire date passed, not repeating).
		public void ClearNotifications()
		{
			DateTime now = DateTime.Now;
			scheduled.RemoveAll(n => n.FireDate <= now && n.RepeatInterval == eNotificationRepeatInterval.NONE);
		}

		public void CancelAllLocalNotification() { scheduled.Clear(); }

		/// <summary>
		/// Nothing reaches the phone in this stub: the notification is only kept in scheduled and
		/// logged, while the plugin hands it to the system to fire later.
		/// </summary>
		public void ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			scheduled.Add(notification);
			Debug.Log("Notification scheduled for " + notification.FireDate + ": " + notification.AlertBody);
		}
	}

	public static class NPBinding
	{
		public static NotificationService NotificationService { get; } = new NotificationService();
	}
}
