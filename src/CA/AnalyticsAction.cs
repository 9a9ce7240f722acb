namespace CA
{
	// A GA event action, named after the class T (nested in its category) that derives from it.
	public abstract class AnalyticsAction<T>
	{
		public static string ActionName { get { return typeof(T).Name; } }
	}
}
