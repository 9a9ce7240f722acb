namespace CA
{
	// A GA event label, named after the class T (nested in its action) that derives from it.
	public abstract class AnalyticsLabel<T>
	{
		public static string LabelName { get { return typeof(T).Name; } }

		// Counts one occurrence.
		protected static void LogEvent(string category, string action)
		{
			LogEvent(category, action, 1);
		}

		protected static void LogEvent(string category, string action, int value)
		{
			GoogleAnalyticsV4.instance.LogEvent(category, action, LabelName, value);
		}
	}
}
