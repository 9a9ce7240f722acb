/*
 * Declares the PlayerInfo analytics category for retention, engagement, session time, time ratio
 * and character events. Most labels turn their arguments into a label string or value for the base
 * LogEvent. SessionTime also sends a one-entry dictionary to MicroAnalytics.
 */
using CA;
using System.Collections.Generic;
using SelbeDor.MicroAnalytics;

namespace SelbeDor
{
	public class PlayerInfo : AnalyticsCategory<PlayerInfo>
	{
		#region Retention
		public class Retention : AnalyticsAction<Retention>
		{
			public class Days : AnalyticsLabelCustom
			{
				public static void LogEvent(string daysCount)
				{
					LogEvent(CategoryName, ActionName, daysCount);
				}
			}
		}
		#endregion
		#region Engagement
		public class Engagement : AnalyticsAction<Engagement>
		{
			public class Cumulative : AnalyticsLabelCustom
			{
				public static void LogEvent(int day, int secondsSpentInDay)
				{
					// The label text is "Cumulative. Day-" followed by whatever GetAnalyticsOrder
					// returns for day, and secondsSpentInDay is sent as the numeric value.
					LogEvent(CategoryName, ActionName, "Cumulative. Day-" + day.GetAnalyticsOrder(), secondsSpentInDay);
				}
			}

			public class Separate : AnalyticsLabelCustom
			{
				public static void LogEvent(int day, int secondsSpentInDay)
				{
					LogEvent(CategoryName, ActionName, "Separate. Day-" + day.GetAnalyticsOrder(), secondsSpentInDay);
				}
			}
		}
		#endregion
		#region Gameplay
		public class Gameplay : AnalyticsAction<Gameplay>
		{
			public class SessionTime : AnalyticsLabel<SessionTime>
			{
				public static void LogEvent(int value)
				{
					LogEvent(CategoryName, ActionName, value);
					// The dictionary holds the same value given to the base call, under the key
					// "SessionTime", so both backends receive the identical number.
					Dictionary<string, object> playerInfoEvent = new Dictionary<string, object>()
					{
						{"SessionTime",value }
					};
					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, LabelName, playerInfoEvent);


				}
			}
		}
		#endregion

		#region TimeRatio
		public class TimeRatio : AnalyticsAction<TimeRatio>
		{
			public class GameplayTimeToTotalTime : AnalyticsLabel<GameplayTimeToTotalTime>
			{
				public static void LogEvent(int value)
				{
					LogEvent(CategoryName, ActionName, value);
				}
			}
		}
		#endregion
		#region CharacterPlayed
		public class CharacterPlayed : AnalyticsAction<CharacterPlayed>
		{
			public class CharacterPlayedLabel : AnalyticsLabelCustom
			{
				private const float probability = 1f;
				public static void LogEvent(string characterName)
				{
					// Unity's Random.value lies in [0, 1] inclusive, so with probability 1 the
					// event is sent unless the draw is exactly 1. Lowering the constant turns this
					// into sampling.
					if (UnityEngine.Random.value < probability)
					{
						LogEvent(CategoryName, ActionName, characterName);
					}

				}
			}
		}
		#endregion
		#region CharacterUnlocked
		public class CharacterUnlocked : AnalyticsAction<CharacterUnlocked>
		{
			public class CharacterUnlockedLabel : AnalyticsLabelCustom
			{
				public static void LogEvent(int characterCount, int timeInMinutesToUnlock)
				{
					// The interpolation ignores the space inside the braces, so characterCount 3
					// gives the label "Characters-3", with timeInMinutesToUnlock as the value.
					LogEvent(CategoryName, ActionName, $"Characters-{ characterCount}", timeInMinutesToUnlock);
				}
			}
		}
		#endregion
	}
}
