/*
 * Declares the Offers analytics category with VideoGift and Continue actions. Each nested label
 * class has a parameterless LogEvent that forwards CategoryName and ActionName to the base
 * LogEvent.
 */
using CA;

namespace SelbeDor
{
	public class Offers : AnalyticsCategory<Offers>
	{
		#region VideoGift
		public class VideoGift : AnalyticsAction<VideoGift>
		{
			public class Collected : AnalyticsLabel<Collected>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
		}
		#endregion
		#region Continue
		public class Continue : AnalyticsAction<Continue>
		{
			public class Displayed : AnalyticsLabel<Displayed>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}

			public class Skipped : AnalyticsLabel<Skipped>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}

			/// <summary>
			/// This is a separate type from VideoGift.Collected, so AnalyticsLabel&lt;&gt; is
			/// closed over a different type argument and has its own static state.
			/// </summary>
			public class Collected : AnalyticsLabel<Collected>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}

		}
		#endregion
	}
}
