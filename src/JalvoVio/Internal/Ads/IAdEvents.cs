/*
 * Declares the calls AdAdapter makes for full-screen and banner ads, from SDK start-up through
 * loading and showing to consent and quit.
 */
namespace JalvoVio.Internal.Ads
{
	// The interstitial and banner SDK that AdAdapter drives.
	public interface IAdEvents
	{
		/// <summary>
		/// bannerId defaults to null, allowing set-up without a banner.
		/// </summary>
		void InitSdk (string intersistialId, string bannerId = null);
		bool IsFullScreenAdLoaded ();
		bool IsBannerLoaded ();
		void ShowFullscreenAd ();
		void ShowBannerAd ();
		void HideBannerAd ();
		void RequestInterstitial ();
		void RequestBanner ();
		void ApplicationQuitRequest ();
		void UpdateConsent (bool consentGiven);
	}
}
