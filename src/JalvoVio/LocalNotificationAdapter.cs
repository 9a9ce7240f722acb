/*
 * Schedules Android reminder notifications about an upcoming dunk. ScheduleMascotNotification only
 * saves the dunk text and its due time to player prefs. Notifications are built when the app
 * pauses or BeforeQuit is called and cleared again on resume, so they appear only while the player
 * is away. Awake loads the reminder intervals from GTMParameters, clears existing notifications
 * and the badge, and sets the initialized flag that UpdateNotification checks. Each build cancels
 * everything, then schedules numbered notifications: one at the dunk time or the first interval,
 * then one per remaining interval.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using SA.Common.Pattern;

namespace JalvoVio
{
    public class LocalNotificationAdapter : Singleton<LocalNotificationAdapter>
    {
        private const string ANDROID_CHANNEL_ID = "Mascot Dunks";
        private const string ANDROID_CHANNEL_NAME = "Mascot Dunks";

        private bool initialized = false;

        /// <summary>
        /// Delays in seconds, counted from the moment the notifications are built.
        /// </summary>
        private List<int> notificationEverySeconds;

        [SerializeField]
        private string notificationTitle;

        /// <summary>
        /// Format strings taking one argument; one is chosen at random per notification and filled
        /// with the saved dunk text.
        /// </summary>
        [SerializeField]
        private string[] notificationFormats;

        private AndroidNotificationManager notificationManager;

        /// <summary>
        /// new hides the base Awake, so the base call is made first to keep the singleton's own
        /// setup.
        /// </summary>
        private new void Awake()
        {
            base.Awake();
            notificationEverySeconds = GTMParameters.LocalNotificationSeconds;

            notificationManager = AndroidNotificationManager.Instance;

            AndroidNotificationManager.Instance.LocadAppLaunchNotificationId();
            AndroidNotificationManager.Instance.CancelAllLocalNotifications();
            AndroidNotificationManager.Instance.SetNotificationBadge(0);

            initialized = true;
        }

        public void InitizeNotification()
        {

        }

        public void ScheduleMascotNotification(string notificationString, float inSeconds)
        {
            // Stores an absolute UTC due time, so the remaining delay can be recomputed whenever
            // notifications are rebuilt.
            PlayerPrefsAdapter.NotificationDate = DateTime.UtcNow.AddSeconds(inSeconds);
            PlayerPrefsAdapter.NotificationDunk = notificationString;
        }

        public void BeforeQuit()
        {
            UpdateNotification();
        }

        /// <summary>
        /// Unity passes true when the app goes to the background and false on return; returning
        /// removes pending notifications and the badge so none fire during play.
        /// </summary>
        public void OnApplicationPause(bool pausing)
        {
            if (pausing)
            {
                UpdateNotification();
            }
            else
            {
                AndroidNotificationManager.Instance.CancelAllLocalNotifications();
                AndroidNotificationManager.Instance.SetNotificationBadge(0);
            }
        }

        private void UpdateNotification()
        {
            // Does nothing before Awake has run or while GTMParameters disables notifications.
            if (!initialized || !GTMParameters.EnableNotifications)
                return;

            notificationManager.CancelAllLocalNotifications();
            AndroidNotificationManager.Instance.SetNotificationBadge(0);
            
            // Nothing is scheduled until a dunk text has been saved.
            if (PlayerPrefsAdapter.NotificationDunk != null)
            {
                // Ids start at 1 and increase, giving each scheduled reminder its own id.
                int index = 1;
                double secondsTillDunk = (PlayerPrefsAdapter.NotificationDate - DateTime.UtcNow).TotalSeconds;

                List<int> secondsToIterate = new List<int>(notificationEverySeconds);
                // Example: dunk due in 3600 s with intervals [600, 86400] schedules 3600 s and
                // then 86400 s. With the dunk only 5 s away, the first interval is dropped and
                // only 86400 s is scheduled.
                if (secondsTillDunk > 10)
                {
                    if(secondsToIterate.Count == 0)
                    {
                        string mess = string.Format(CommonExtensions.RandomElement(notificationFormats), PlayerPrefsAdapter.NotificationDunk);
                        ScheduleNotification(index++, notificationTitle, mess, (int)secondsTillDunk, true);
                    } 
                    else
                    {
                        int setSeconds = secondsToIterate[0];

                        secondsToIterate.RemoveAt(0);

                        // The first reminder never fires before the dunk time, and a larger first
                        // interval takes precedence over it.
                        setSeconds = Mathf.Max((int)secondsTillDunk, setSeconds);

                        string mess = string.Format(CommonExtensions.RandomElement(notificationFormats), PlayerPrefsAdapter.NotificationDunk);
                        ScheduleNotification(index++, notificationTitle, mess, setSeconds, true);
                    }
                } else if(secondsToIterate.Count > 0)
                {
                    secondsToIterate.RemoveAt(0);
                }

                // Remaining intervals are used as given, measured from now rather than from the
                // dunk time.
                foreach(int s in secondsToIterate)
                {
                    int setSeconds = s;

                    string mess = string.Format(CommonExtensions.RandomElement(notificationFormats), PlayerPrefsAdapter.NotificationDunk);
                    ScheduleNotification(index++, notificationTitle, mess, setSeconds, true);
                }
            }
        }

        private void ScheduleNotification(int index,string title, string message, int time, bool useSound)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("ScheduledNotification " + index + " : " + message + " : " + time + " : " + useSound);
                time = 60 * index;//60 seconds between notifications for debugging purposes
            }
            // Every reminder shares the same icons, channel and color; only the id, text and delay
            // differ.
            AndroidNotificationBuilder notification = new AndroidNotificationBuilder(index, title, message, time);
            notification.ShowIfAppIsForeground(true);
            notification.SetIconName("notif_small");
            notification.SetLargeIcon("notif_large");
            notification.SetChannelId(ANDROID_CHANNEL_ID);
            notification.SetChannelName(ANDROID_CHANNEL_NAME);
            notification.SetColor(new AndroidNotificationBuilder.NotificationColor(Color.blue));
            notificationManager.ScheduleLocalNotification(notification);
        }
    }
}
