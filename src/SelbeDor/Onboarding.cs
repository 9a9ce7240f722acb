/*
 * Declares the Onboarding analytics category. The FirstTimes action has one label per one-off
 * milestone, each logged through a parameterless LogEvent that forwards CategoryName and
 * ActionName. Two further actions each carry one histogram label that takes an integer. Callers
 * decide when each milestone is reached and fire the matching label.
 */
using CA;

namespace SelbeDor
{
	public class Onboarding : AnalyticsCategory<Onboarding>
	{
		#region FirstTimes
		/// <summary>
		/// Labels under this action take no arguments. The number in names such as RunsPassed5 or
		/// ScoredMin2 exists only in the type name, so any threshold check happens outside these
		/// classes.
		/// </summary>
		public class FirstTimes : AnalyticsAction<FirstTimes>
		{
			#region AppStarted
			public class AppStarted : AnalyticsLabel<AppStarted>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
			#endregion
			#region RunStarted
			public class RunStarted : AnalyticsLabel<RunStarted>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
			#endregion
			#region StoreVisited
			public class StoreVisited : AnalyticsLabel<StoreVisited>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
			#endregion
			#region LeaderboardsVisited
			public class LeaderboardsVisited : AnalyticsLabel<LeaderboardsVisited>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
			#endregion
			#region VideoGiftCollected
			public class VideoGiftCollected : AnalyticsLabel<VideoGiftCollected>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
			#endregion
			#region ScoredMin2
			public class ScoredMin2 : AnalyticsLabel<ScoredMin2>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
			#endregion
			#region RunsPassed5
			public class RunsPassed5 : AnalyticsLabel<RunsPassed5>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
			#endregion
			#region RunsPassed10
			public class RunsPassed10 : AnalyticsLabel<RunsPassed10>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
			#endregion
			#region RunsPassed20
			public class RunsPassed20 : AnalyticsLabel<RunsPassed20>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
			#endregion
			#region RunsPassed50
			public class RunsPassed50 : AnalyticsLabel<RunsPassed50>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
			#endregion

		}
		#endregion

		#region AmmountOfTriesBeforeScoring2
		public class AmmountOfTriesBeforeScoring2 : AnalyticsAction<AmmountOfTriesBeforeScoring2>
		{
			public class Ammount : AnalyticsLabelHistogram
			{
				public static void LogEvent(int ammount)
				{
					// The fixed 1 and the empty string are passed unchanged on every call, and
					// only ammount varies: LogEvent(7) sends (CategoryName, ActionName, 1, 7, "").
					LogEvent(CategoryName, ActionName, 1, ammount, string.Empty);
				}
			}
		}
		#endregion
		#region FirstTimeScore
		public class FirstTimeScore : AnalyticsAction<FirstTimeScore>
		{
			public class Score : AnalyticsLabelHistogram
			{
				public static void LogEvent(int score)
				{
					// Uses the same call shape as Ammount.LogEvent, so a score of 3 is sent as
					// (CategoryName, ActionName, 1, 3, "").
					LogEvent(CategoryName, ActionName, 1, score, string.Empty);
				}
			}
		}
		#endregion
	}
}
