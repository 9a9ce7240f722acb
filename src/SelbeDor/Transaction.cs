/*
 * Declares the Transaction analytics category for ad displays and clicks, in-app purchases,
 * subscription and revenue metrics, and per-ad eCPM reports. Ad and in-app labels log to the base
 * analytics call, MicroAnalytics, or both. Metric and Ecpm labels skip the base call. Instead they
 * send an FB app event carrying an income value, plus a MicroAnalytics event with a parameter
 * dictionary.
 */
using System.Collections.Generic;
using Facebook.Unity;
using CA;
using SelbeDor.MicroAnalytics;

namespace SelbeDor
{
	public class Transaction : AnalyticsCategory<Transaction>
	{
		#region Interstitial
		public class Interstitial : AnalyticsAction<Interstitial>
		{
			public class Displayed : AnalyticsLabel<Displayed>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
					// MicroAnalytics receives the category, the action and the label name as three
					// arguments.
					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
				}
			}

			public class Clicked : AnalyticsLabel<Clicked>
			{
				public static void LogEvent()
				{
					LogEvent(CategoryName, ActionName);
					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
				}
			}
		}
		#endregion
		#region RewardedVideo
		public class RewardedVideo : AnalyticsAction<RewardedVideo>
		{
			public class Displayed : AnalyticsLabel<Displayed>
			{
				public static void LogEvent()
				{
					// Only MicroAnalytics is called here; the base LogEvent used by
					// Interstitial.Displayed is not.
					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName);
				}
			}
		}
		#endregion
		#region InApp
		public class InApp : AnalyticsAction<InApp>
		{
			public class Purchased : AnalyticsLabelCustom
			{
				public static void LogEvent(string productName)
				{
					LogEvent(CategoryName, ActionName, productName);
					Dictionary<string, object> iapEvent = new Dictionary<string, object>()
					{
						{"productName",productName }
					};
					// The dictionary has one entry, "productName", which holds the same string the
					// base call received as its label.
					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, iapEvent);
				}
			}



		}
		#endregion

		#region Metric
		public class Metric : AnalyticsAction<Metric>
		{
			public class FreeTrialStarted : AnalyticsLabel<FreeTrialStarted>
			{
				/// <summary>
				/// Income is sent as the FB event's value with null parameters. The five date and
				/// ID strings therefore reach only MicroAnalytics, under keys named after the
				/// arguments.
				/// </summary>
				public static void LogTransaction(float income, string originalPurchaseDate, string originalTransactionIdentifier, string purchaseDate, string transactionID, string subscriptionExpirationDate)
				{
					Dictionary<string, object> eventParams = new Dictionary<string, object>()
					{
					  { "originalPurchaseDate",originalPurchaseDate },
					  { "originalTransactionIdentifier",originalTransactionIdentifier},
					  { "purchaseDate",purchaseDate},
					   { "transactionID",transactionID},
					   { "subscriptionExpirationDate",subscriptionExpirationDate},
					};

					// Each label uses its own FB event name: FreeTrialStarted uses AddedToCart,
					// EstimatedRevenueSum uses Purchased, InapBought uses SpentCredits,
					// PaidSubscriptionActived uses InitiatedCheckout, and both Ecpm labels use
					// ViewedContent. Changing one moves that income to a different FB event.
					FB.LogAppEvent(AppEventName.AddedToCart, income, null);
					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, eventParams);
				}
			}

			public class EstimatedRevenueSum : AnalyticsLabel<EstimatedRevenueSum>
			{
				public static void LogTransaction(float income)
				{
					FB.LogAppEvent(AppEventName.Purchased, income);
					// No parameters are built for this label, so null is passed where the other
					// labels pass their dictionary.
					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, null);
				}
			}

			public class InapBought : AnalyticsLabel<InapBought>
			{
				public static void LogTransaction(string product, float income)
				{
					// Price is stored as the float income, so the same number goes to both FB and
					// MicroAnalytics.
					Dictionary<string, object> eventParams = new Dictionary<string, object>()
					{
					  { "product",product },
					  { "price",income}
					};
					FB.LogAppEvent(AppEventName.SpentCredits, income);
					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, eventParams);
				}
			}

			public class PaidSubscriptionActived : AnalyticsLabel<PaidSubscriptionActived>
			{
				public static void LogTransaction(float income, string originalPurchaseDate, string originalTransactionIdentifier, string purchaseDate, string transactionID, string subscriptionExpirationDate)
				{

					Dictionary<string, object> eventParams = new Dictionary<string, object>()
					{
					  { "originalPurchaseDate",originalPurchaseDate },
					  { "originalTransactionIdentifier",originalTransactionIdentifier},
					  { "purchaseDate",purchaseDate},
					   { "transactionID",transactionID},
					   { "subscriptionExpirationDate",subscriptionExpirationDate},
					};
					FB.LogAppEvent(AppEventName.InitiatedCheckout, income, null);

					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, eventParams);

				}
			}

		}
		#endregion

		#region Ecpm
		public class Ecpm : AnalyticsAction<Ecpm>
		{
			/// <summary>
			/// Inside Ecpm this nested label shadows the action Transaction.Interstitial. Because
			/// it is a different type, its AnalyticsLabel&lt;&gt; base is closed separately.
			/// </summary>
			public class Interstitial : AnalyticsLabel<Interstitial>
			{
				public static void LogAdsTransaction(float estimatedIncome, float incomeToReport, string countryCode)
				{
					Dictionary<string, object> eventParams = new Dictionary<string, object>()
					{
					   {"ecpm",estimatedIncome},
					   {"incomeToReport",incomeToReport},
					   {"countryCode",countryCode},
					};
					// FB receives only incomeToReport. estimatedIncome travels only in the
					// MicroAnalytics parameters under "ecpm", with countryCode beside it.
					FB.LogAppEvent(AppEventName.ViewedContent, incomeToReport);
					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, eventParams);
				}
			}

			public class RewardedVideo : AnalyticsLabel<RewardedVideo>
			{
				public static void LogAdsTransaction(float estimatedIncome, float incomeToReport, string countryCode)
				{
					Dictionary<string, object> eventParams = new Dictionary<string, object>()
					{
					   {"ecpm",estimatedIncome},
					   {"incomeToReport",incomeToReport},
					   {"countryCode",countryCode},
					};
					FB.LogAppEvent(AppEventName.ViewedContent, incomeToReport);
					MicroAnalytics.MicroAnalytics.LogEvent(CategoryName, ActionName, LabelName, eventParams);
				}
			}

		}

		#endregion
	}
}
