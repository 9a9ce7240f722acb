/*
 * Declares the Other analytics category. Its GDPR user-ID label reports a string to both the base
 * analytics call and MicroAnalytics. Its remaining labels cover installed apps and single custom
 * metric and dimension entries, and they log through the parameterless pattern.
 */
using CA;
using SelbeDor.MicroAnalytics;

namespace SelbeDor
{
	public class Other : AnalyticsCategory<Other>
	{

		public class GDPR : AnalyticsAction<GDPR>
		{
			public class UserID : AnalyticsLabelCustom
			{
				public static void LogEvent(string value)
				{
					LogEvent(CategoryName, ActionName, value);
					// The call is written as MicroAnalytics.MicroAnalytics because, inside
					// namespace SelbeDor, the bare name MicroAnalytics binds to the
					// SelbeDor.MicroAnalytics namespace and not to the class of that name.
					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, value);
					
				}
			}
		}

		#region InstalledAppsReporter
		/// <summary>
		/// Each label here is logged independently, so a caller reporting several found apps makes
		/// one call per app.
		/// </summary>
		public class InstalledAppsReporter : AnalyticsAction<InstalledAppsReporter>
		{
			public class FTL2 : AnalyticsLabel<FTL2>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}

			public class GeometryRace : AnalyticsLabel<GeometryRace>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}

			public class JumpBuddies : AnalyticsLabel<JumpBuddies>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}

			public class DriftyChase : AnalyticsLabel<DriftyChase>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
			public class None : AnalyticsLabel<None>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
		}
		#endregion
		#region CustomMetrics
		public class CustomMetrics : AnalyticsAction<CustomMetrics>
		{
			public class ContainerVersion : AnalyticsLabel<ContainerVersion>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
				}
			}
		}
		#endregion
		#region CustomDimensions
		public class CustomDimensions : AnalyticsAction<CustomDimensions>
		{
			public class ExperimentKey : AnalyticsLabel<ExperimentKey>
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
