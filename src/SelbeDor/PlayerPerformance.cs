/*
 * Declares the PlayerPerformance analytics category. The label classes under Score, Record and
 * TotalDistance are private nested types, so callers reach them only through each action's LogAll.
 * LogAll fans one value out to several label kinds, and Score's LogAll also samples.
 */
using CA;

namespace SelbeDor
{
	public class PlayerPerformance : AnalyticsCategory<PlayerPerformance>
	{

		#region Score
		public class Score : AnalyticsAction<Score>
		{
			/// <summary>
			/// This is the sampling rate for LogAll. Random.value falls below 0.01 on about one
			/// call in a hundred, and then all three labels are logged together, never just some of
			/// them.
			/// </summary>
			const float probability = 0.01f;

			#region Average
			class Average : AnalyticsLabel<Average>
			{
				public static void LogEvent(int value)
				{
					LogEvent(CategoryName, ActionName, value);
				}
			}
			#endregion

			#region Distribution
			class Distribution : AnalyticsLabelDistribution
			{
				/// <summary>
				/// These Score bucket edges rise strictly from 0 to 35. Record keeps its own array
				/// with the same values, so changing one array does not change the other.
				/// </summary>
				public static int[] Buckets = { 0, 1, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 25, 35 };
				public static void LogEvent(int value)
				{
					LogEvent(CategoryName, ActionName, Buckets, value, string.Empty);
				}
			}
			#endregion

			#region Histogram
			class Histogram : AnalyticsLabelHistogram
			{
				public static void LogEvent(int value)
				{
					LogEvent(CategoryName, ActionName, 2, value, string.Empty);
				}
			}
			#endregion


			public static void LogAll(int value)
			{
				if (UnityEngine.Random.value < probability)
				{
					Average.LogEvent(value);
					Distribution.LogEvent(value);
					Histogram.LogEvent(value);
				}
			}
		}
		#endregion

		#region Record
		public class Record : AnalyticsAction<Record>
		{
			#region Distribution
			class Distribution : AnalyticsLabelDistribution
			{
				public static int[] Buckets = { 0, 1, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 25, 35 };
				public static void LogEvent(int value)
				{
					LogEvent(CategoryName, ActionName, Buckets, value, string.Empty);
				}
			}
			#endregion

			#region Histogram
			class Histogram : AnalyticsLabelHistogram
			{
				public static void LogEvent(int value)
				{
					LogEvent(CategoryName, ActionName, 2, value, string.Empty);
				}
			}
			#endregion

			/// <summary>
			/// Unlike Score.LogAll, this method does not sample: every call logs both the
			/// distribution and the histogram.
			/// </summary>
			public static void LogAll(int value)
			{
				Distribution.LogEvent(value);
				Histogram.LogEvent(value);
			}
		}
		#endregion

		#region TotalDistance
		public class TotalDistance : AnalyticsAction<TotalDistance>
		{
			#region Intervals
			class Intervals : AnalyticsLabelIntervals
			{
				/// <summary>
				/// These distance edges run from 0 to 100000. Distribution below repeats them in a
				/// separate array, which has to be edited too if both views should match.
				/// </summary>
				public static int[] Buckets = { 0, 30, 100, 300, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
				public static void LogEvent(int value)
				{
					LogEvent(CategoryName, ActionName, Buckets, value, string.Empty);
				}
			}
			#endregion

			#region Distribution
			class Distribution : AnalyticsLabelDistribution
			{
				public static int[] Buckets = { 0, 30, 100, 300, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
				public static void LogEvent(int value)
				{
					LogEvent(CategoryName, ActionName, Buckets, value, string.Empty);
				}
			}
			#endregion

			public static void LogAll(int value)
			{
				Intervals.LogEvent(value);
				Distribution.LogEvent(value);
			}
		}
		#endregion

		#region SectionDeaths
		public class SectionDeaths : AnalyticsAction<SectionDeaths>
		{
			const float probability = 1f;

			#region Section
			public class Section : AnalyticsLabelCustom
			{
				public static void LogEvent(SectionName sectionName)
				{
					if (UnityEngine.Random.value < probability)
					{
						// This uses the same sampling rule as CharacterPlayedLabel, so with
						// probability 1 almost every call passes. The label is
						// sectionName.ToString().
						LogEvent(CategoryName, ActionName, sectionName.ToString());
					}

				}
			}
			#endregion
		}
		#endregion
	}
}
