namespace CA
{
	// Counts a value in the bucket between the bounds it falls into (see AnalyticsBuckets.Find).
	public abstract class AnalyticsLabelDistribution
	{
		protected static void LogEvent(string category, string action, int[] buckets, int value, string labelPrefix)
		{
			GoogleAnalyticsV4.instance.LogEvent(category, action, labelPrefix + AnalyticsBuckets.Find(buckets, value), 1);
		}
	}
}
