/*
 * Satisfies IAdEvents without any ad network: every method does nothing and reports no ad loaded,
 * except ApplicationQuitRequest, which quits the application.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using JalvoVio.Internal.Ads;

namespace JalvoVio.Internal.Ads
{
	public class AdDummyImplementation : MonoBehaviour, IAdEvents
	{
		#region IAdEvents implementations
		public void InitSdk (string intersistialId, string bannerId) {}
		public bool IsFullScreenAdLoaded () { return false;	}
		public bool IsBannerLoaded () {	return false; }
		public void ShowFullscreenAd () {}
		public void ShowBannerAd () {}
		public void HideBannerAd () {}
		public void RequestInterstitial () { }
		public void RequestBanner () { }
		public void ApplicationQuitRequest () { Application.Quit(); }
		public void UpdateConsent (bool consentGiven) {	}
		#endregion
	}
}
