/*
 * Fronts interstitial, banner and rewarded ads for the game and decides when an interstitial may
 * be shown. Awake registers the singleton, records a first-run timestamp and adds ad components,
 * then looks up the IAdEvents and IRewardAd implementations. Start initializes both and preloads
 * an interstitial and, when enabled, a banner. Interstitial display is gated by two PlayerPrefs
 * timestamps: "_adsFreeTime", written once, and "_adsShownTime", rewritten on every interstitial
 * or rewarded show.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using static SelbeDor.Transaction;
using SelbeDor.MicroAnalytics;
using EvteTix.Time;
using EvteTix;
using JalvoVio.Internal.Ads;

namespace JalvoVio
{
	public class AdAdapter : MonoBehaviour {
		[SerializeField]
		private string ironSource_Android;
		[SerializeField]
		private string ironSource_Ios;
		
		public System.Action<bool> OnBannerVisible = (a)=> { };
		public System.Action OnIntersistialClosed = ()=> { };

		public static System.Action OnIntersistialStarted = () => { };
		public static System.Action OnRewardedVideoStarted = () => {	};

		private bool supportIntersistial = true;
		private bool supportBanner = false;

		[HideInInspector]
		public bool m_showAlways = false;

		public bool SupportFullScreen{ get { return supportIntersistial; } set { supportIntersistial = value; } }
		public bool SupportBanner{ get { return supportBanner; } set { supportBanner = value; } }

		private bool m_isBannerShallShown = false;
		private IAdEvents m_adsInterface;
		private JalvoVio.Internal.Ads.IRewardAd m_rewardAds;

		private string intersistialId;

		/// <summary>
		/// Set in Awake, so the last AdAdapter to wake wins, and GetInstance returns null before
		/// any has woken.
		/// </summary>
		private static AdAdapter instance;

		private void Awake() {
			instance = this;

			// Written only when the key is absent, so the install grace period counts from the
			// first launch rather than from each session.
			if( !PlayerPrefs.HasKey("_adsFreeTime") ) {
				PlayerPrefs.SetString("_adsFreeTime", DateTime.UtcNow.Ticks.ToString());
			}

			gameObject.AddComponent<TapdaqObject>();
			gameObject.AddComponent<TapdaqRewardAd>();

			// GetComponent returns the first component on this GameObject that implements the
			// interface. Start calls both fields without null checks, so each must resolve here.
			m_adsInterface = GetComponent(typeof(JalvoVio.Internal.Ads.IAdEvents)) as JalvoVio.Internal.Ads.IAdEvents;
			m_rewardAds = GetComponent(typeof(JalvoVio.Internal.Ads.IRewardAd)) as JalvoVio.Internal.Ads.IRewardAd;
		}

		public static AdAdapter GetInstance() {
			return instance;
		}

		void Start () {
			m_adsInterface.InitSdk(intersistialId);
			m_rewardAds.InitializeAndRequest();

			RequestInterstitial ();
			RequestBanner();
		}

		public void UpdateConsent(bool consent)	{
			m_adsInterface.UpdateConsent(consent);
		}


		public void ShowBanner () {
			if( SupportBanner ) {
				m_isBannerShallShown = true;

				if (m_adsInterface.IsBannerLoaded ()) {
					if( m_adsInterface.IsBannerLoaded() && OnBannerVisible != null ) {
						OnBannerVisible.Invoke( true );
					}
					m_adsInterface.ShowBannerAd ();
				}
				else {
					print("Banner is not ready yet.");
				}
			}
		}

		public bool IsRewardAdReady() {
			return m_rewardAds != null && m_rewardAds.IsReady;
		}

		public void HideBanner () {
			if( m_adsInterface != null ) {
				m_isBannerShallShown = false;

				if (m_adsInterface.IsBannerLoaded ()) {
					m_adsInterface.HideBannerAd ();
				}
				OnBannerVisible.Invoke(false);
			}
		}

		public void ShowRewardAds (string placement, Action<bool> onFinishCallback) {
			OnRewardedVideoStarted();

			// Showing a rewarded ad also restarts the interval between ads, which holds back an
			// interstitial shown right after it.
			PlayerPrefs.SetString("_adsShownTime", DateTime.UtcNow.Ticks.ToString());
			RewardedVideo.Displayed.LogEvent();
			m_rewardAds.ShowRewardAd( placement, onFinishCallback);
		}

		public void RequestInterstitial()
		{
			if ( !m_adsInterface.IsFullScreenAdLoaded() ) {
				m_adsInterface.RequestInterstitial ();
			}
		}

		public void RequestBanner() {
			if (SupportBanner && !m_adsInterface.IsBannerLoaded()) {
				m_adsInterface.RequestBanner();
			}
		}

		private bool IsTimeAllowShowFullAds() {
			// A missing key parses as 0 ticks, so if no ad was ever shown it counts as shown long
			// ago and passes the interval check.
			long loadTicks = long.Parse(PlayerPrefs.GetString("_adsFreeTime", "0"));
			long showTicks = long.Parse(PlayerPrefs.GetString("_adsShownTime", "0"));

			TimeSpan passedTimeAfterLoad = new TimeSpan( DateTime.UtcNow.Ticks - loadTicks );
			TimeSpan passedTimeAfterShow = new TimeSpan( DateTime.UtcNow.Ticks - showTicks );

			// Both limits are compared in seconds with a strict greater-than, so with
			// AdTimeBetweenAds at 60, an ad shown 60 s ago still blocks and one shown 61 s ago
			// does not.
			bool passedFullAdFreeTimeAfterInstalled = (passedTimeAfterLoad.TotalSeconds > GTMParameters.AdTimeAfterGameInstalled);
			bool passedFullAdFreeBetweenAds = (passedTimeAfterShow.TotalSeconds > GTMParameters.AdTimeBetweenAds);

			// m_showAlways overrides every condition, including SupportFullScreen being false.
			return (SupportFullScreen && passedFullAdFreeTimeAfterInstalled && passedFullAdFreeBetweenAds) || m_showAlways;
		}

		public bool IsInterstitialReady() {
			return IsTimeAllowShowFullAds() && m_adsInterface != null && m_adsInterface.IsFullScreenAdLoaded();
		}

		public bool ShowInterstitial () {
			
			if( IsInterstitialReady()) {
				OnIntersistialStarted();
				// The timestamp is stored before ShowFullscreenAd is called, so the between-ads
				// interval starts from this call.
				PlayerPrefs.SetString("_adsShownTime", System.DateTime.UtcNow.Ticks.ToString());
				m_adsInterface.ShowFullscreenAd();
				return true;
			} else {
				print("Interstitial is not ready yet.");
			}

			return false;
		}

		public void BannerLoaded() {
			// If nobody asked for the banner, it is hidden as soon as it loads, and listeners are
			// then told the stored request flag.
			if( !m_isBannerShallShown ) {
				HideBanner();
			}
			
			Debug.Log("xaz BannerLoaded(): " + m_isBannerShallShown);
			OnBannerVisible( m_isBannerShallShown );
		}

		private void AdsClosedCallback() {
			// Requests the next interstitial right after one closes so that one is preloaded for
			// the following show.
			OnIntersistialClosed();
			RequestInterstitial();
		}
	}
}
