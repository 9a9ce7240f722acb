// Stands in for the Tapdaq ad SDK components that AdAdapter adds (TapdaqObject: interstitial and banner, TapdaqRewardAd: rewarded video).
using System;
using UnityEngine;

namespace JalvoVio.Internal.Ads
{
	/// <summary>Ads load when requested; an interstitial shown prints and closes at once, telling AdAdapter through SendMessage as the SDK does.</summary>
	public class TapdaqObject : MonoBehaviour, IAdEvents
	{
		private bool interstitialLoaded;
		private bool bannerLoaded;
		private bool bannerShown;

		public void InitSdk(string intersistialId, string bannerId = null)
		{
		}

		public bool IsFullScreenAdLoaded()
		{
			return interstitialLoaded;
		}

		public bool IsBannerLoaded()
		{
			return bannerLoaded;
		}

		public void RequestInterstitial()
		{
			interstitialLoaded = true;
		}

		public void RequestBanner()
		{
			bannerLoaded = true;
			gameObject.SendMessage("BannerLoaded");
		}

		public void ShowFullscreenAd()
		{
			if (!interstitialLoaded)
				return;
			interstitialLoaded = false;
			EngineHost.Print("Ad interstitial shown");
			gameObject.SendMessage("AdsClosedCallback");
		}

		public void ShowBannerAd()
		{
			if (bannerLoaded && !bannerShown)
				EngineHost.Print("Ad banner shown");
			bannerShown = bannerLoaded;
		}

		public void HideBannerAd()
		{
			bannerShown = false;
		}

		public void UpdateConsent(bool consentGiven)
		{
		}

		public void ApplicationQuitRequest()
		{
			Application.Quit();
		}
	}

	/// <summary>A rewarded video loads when requested; showing it prints, reports it fully watched and loads the next one.</summary>
	public class TapdaqRewardAd : MonoBehaviour, IRewardAd
	{
		public bool IsReady { get; private set; }

		public void InitializeAndRequest()
		{
			IsReady = true;
		}

		public void ShowRewardAd(string placement, Action<bool> onFinish)
		{
			if (!IsReady)
			{
				onFinish(false);
				return;
			}
			EngineHost.Print(("Ad rewarded shown " + placement).TrimEnd());
			onFinish(true);
			InitializeAndRequest();
		}
	}
}
