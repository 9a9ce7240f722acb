namespace CA
{
	// Label texts of value buckets: "4" (one value), "2-3" (both ends included), "<0", ">=35".
	internal static class AnalyticsBuckets
	{
		public static string Range(int low, int high)
		{
			return low == high ? low.ToString() : low + "-" + high;
		}

		// Bounds are the lower ends of the buckets in rising order; a value belongs below the first
		// bound that is greater than it.
		public static string Find(int[] bounds, int value)
		{
			if (value < bounds[0])
				return "<" + bounds[0];
			for (int i = 1; i < bounds.Length; i++)
			{
				if (value < bounds[i])
					return Range(bounds[i - 1], bounds[i] - 1);
			}
			return ">=" + bounds[bounds.Length - 1];
		}
	}
}
