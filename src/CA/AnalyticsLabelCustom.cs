namespace CA
{
	// A GA event whose label text is given by the caller.
	public abstract class AnalyticsLabelCustom
	{
		// Counts one occurrence.
		protected static void LogEvent(string category, string action, string label)
		{
			LogEvent(category, action, label, 1);
		}

		protected static void LogEvent(string category, string action, string label, int value)
		{
			GoogleAnalyticsV4.instance.LogEvent(category, action, label, value);
		}
	}
}
