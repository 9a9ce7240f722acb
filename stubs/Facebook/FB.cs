// Stands in for the Facebook SDK for Unity (Facebook.Unity): FB.LogAppEvent prints and keeps each app event.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public static class AppEventName
	{
		public const string AddedToCart = "fb_mobile_add_to_cart";
		public const string InitiatedCheckout = "fb_mobile_initiated_checkout";
		public const string Purchased = "fb_mobile_purchase";
		public const string SpentCredits = "fb_mobile_spent_credits";
		public const string ViewedContent = "fb_mobile_content_view";
	}

	public static class FB
	{
		public class AppEvent
		{
			public string Name;
			public float? ValueToSum;
			public Dictionary<string, object> Parameters;
		}

		/// <summary>Every event logged, in order.</summary>
		public static readonly List<AppEvent> LoggedEvents = new List<AppEvent>();

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			LoggedEvents.Add(new AppEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters });
			EngineHost.Print("FB event " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : ""));
		}
	}
}
