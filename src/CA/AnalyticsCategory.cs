namespace CA
{
	// A GA event category, named after the class T that derives from it.
	public abstract class AnalyticsCategory<T>
	{
		public static string CategoryName { get { return typeof(T).Name; } }
	}
}
