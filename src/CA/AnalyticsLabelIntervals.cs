namespace CA
{
	// Sends a value under the label of the interval between the bounds it falls into (see
	// AnalyticsBuckets.Find), so the values inside each interval add up.
	public abstract class AnalyticsLabelIntervals
	{
		protected static void LogEvent(string category, string action, int[] buckets, int value, string labelPrefix)
		{
			GoogleAnalyticsV4.instance.LogEvent(category, action, labelPrefix + AnalyticsBuckets.Find(buckets, value), value);
		}
	}
}
