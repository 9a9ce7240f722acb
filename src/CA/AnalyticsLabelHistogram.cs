using System;

namespace CA
{
	// Counts a value in buckets of equal width: with step 2, the value 5 is counted under "4-5".
	public abstract class AnalyticsLabelHistogram
	{
		protected static void LogEvent(string category, string action, int step, int value, string labelPrefix)
		{
			int low = (int)Math.Floor((double)value / step) * step;
			GoogleAnalyticsV4.instance.LogEvent(category, action, labelPrefix + AnalyticsBuckets.Range(low, low + step - 1), 1);
		}
	}
}
