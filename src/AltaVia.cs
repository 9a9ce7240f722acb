/*
 * Receives packed event strings about mediated interstitial and rewarded ads and turns them into
 * analytics events and debug log lines. Each public On... handler splits its argument with
 * GetParamsHelper. It then passes the first field, an ad network class name, and for status events
 * two more fields, to a matching Report... method, and logs what it received. Every Report...
 * method maps the name to a fixed network label by case-insensitive substring match, or falls back
 * to the raw name, and makes one MicroAnalytics.LogEvent call. OnInitialized only logs, and
 * nothing is shared between calls except the separator constant.
 */
using System;
using System.Collections.Generic;
using JalvoVio;
using SelbeDor.MicroAnalytics;
using UnityEngine;

public class AltaVia : MonoBehaviour
{
	/// <summary>
	/// Field separator inside each received string; it is also reused when echoing fields into log
	/// lines.
	/// </summary>
	private const string UNITY_SPLITTER = "||";

	private void Awake() {
		// Keeps this object alive across scene loads so the handlers are still there after the
		// first scene is unloaded.
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Splits a packed string into positional fields. An empty field only triggers a warning and is
	/// never removed, so callers can rely on fixed indexes.
	/// </summary>
	private string[] GetParamsHelper(string _params, bool allowEmpty = false) {
		// StringSplitOptions.None keeps empty entries, so "AdMob||||3" gives ["AdMob", "", "3"]
		// and the third field stays at index 2. A string with no separator gives a one-element
		// array, and a null argument throws.
		string[] result = _params.Split (new string[]{UNITY_SPLITTER}, StringSplitOptions.None);

		// One warning is logged for each empty field, and none at all when allowEmpty is true.
		foreach(string r in result) {
			if ( string.IsNullOrEmpty (r) && !allowEmpty ) {
				Debug.LogWarning ("ISCUSTOM  empty param in function ");
			}
		}

		return result;
	}

	public void OnInitialized(string receivedParams) {
		string[] results = GetParamsHelper(receivedParams);

		// Only the first field is used here, and no analytics event is sent for initialization.
		Debug.Log ("ISCUSTOM: " + results [0] + " || OnInitialized");
	}

	/// <summary>
	/// Sends a StaticStatus event whose parameters "Loaded" and "Notloaded" carry the two received
	/// strings unchanged.
	/// </summary>
	private void ReportStaticStatus(string className, string loaded, string notLoaded) {
		// The original casing is kept for the fallback label, while the lowered copy is used only
		// for matching.
		string platformName = className;
		className = className.ToLower ();

		Dictionary<string, object> statusParams = new Dictionary<string, object> { { "Loaded", loaded }, { "Notloaded", notLoaded } };

		// Checks run in this order and the first substring hit wins, so a name containing both
		// "facebook" and "admob" is reported as Admob. Because matching is by substring, a class
		// name such as "com.x.AdMobAdapter" also maps to Admob.
		if ( className.Contains ("admob") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Admob", "StaticStatus", statusParams);
		}
		else if( className.Contains ("adcolony") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_AdColony", "StaticStatus", statusParams);
		}
		else if( className.Contains ("applovin") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_AppLovin", "StaticStatus", statusParams);
		}
		else if( className.Contains ("facebook") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Facebook", "StaticStatus", statusParams);
		}
		else if( className.Contains ("unityads") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_UnityAds", "StaticStatus", statusParams);
		}
		else if( className.Contains ("vungle") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Vungle", "StaticStatus", statusParams);
		}
		else {
			// Unknown networks get the raw, unlowered name appended, so "CustomNet" becomes
			// "IronSource_Interstitial_CustomNet".
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_" + platformName, "StaticStatus", statusParams);
		}
	}

	/// <summary>
	/// Expects three fields: class name, loaded and not loaded. Empty values pass without warning,
	/// but with fewer than two separators results[1] or results[2] throws IndexOutOfRangeException
	/// before anything is reported or logged.
	/// </summary>
	public void OnStaticStatus(string receivedParams) {
		string[] results = GetParamsHelper(receivedParams, true);

		ReportStaticStatus (results[0], results[1], results[2]);

		Debug.Log ("ISCUSTOMSTATIC: " + results [0] + UNITY_SPLITTER + results[1] + ":::" + results[2] + " || OnStaticStatus");
	}

	/// <summary>
	/// Uses the same network mapping as ReportStaticStatus and sends a parameterless "ShowAd" event
	/// under the interstitial prefix.
	/// </summary>
	private void ReportShowStatic(string className) {
		string platformName = className;
		className = className.ToLower ();

		if ( className.Contains ("admob") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Admob", "ShowAd");
		}
		else if( className.Contains ("adcolony") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_AdColony", "ShowAd");
		}
		else if( className.Contains ("applovin") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_AppLovin", "ShowAd");
		}
		else if( className.Contains ("facebook") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Facebook", "ShowAd");
		}
		else if( className.Contains ("unityads") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_UnityAds", "ShowAd");
		}
		else if( className.Contains ("vungle") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Vungle", "ShowAd");
		}
		else {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_" + platformName, "ShowAd");
		}
	}

	/// <summary>
	/// Only the first field is used; any extra fields are split and checked for emptiness but
	/// otherwise ignored.
	/// </summary>
	public void OnStaticShow(string receivedParams) {
		string[] results = GetParamsHelper(receivedParams);

		ReportShowStatic (results[0]);
		
		Debug.Log ("ISCUSTOMSTATIC: " + results [0] + " || OnStaticShow");
	}

	/// <summary>
	/// The event string "Closed" is shared with ReportRewardClosed, and only the Interstitial or
	/// Rewarded part of the label tells the two apart.
	/// </summary>
	private void ReportStaticClosed(string className) {
		string platformName = className;
		className = className.ToLower ();

		if ( className.Contains ("admob") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Admob", "Closed");
		}
		else if( className.Contains ("adcolony") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_AdColony", "Closed");
		}
		else if( className.Contains ("applovin") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_AppLovin", "Closed");
		}
		else if( className.Contains ("facebook") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Facebook", "Closed");
		}
		else if( className.Contains ("unityads") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_UnityAds", "Closed");
		}
		else if( className.Contains ("vungle") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Vungle", "Closed");
		}
		else {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_" + platformName, "Closed");
		}
	}

	public void OnStaticClosed(string receivedParams) {
		string[] results = GetParamsHelper(receivedParams);

		ReportStaticClosed (results[0]);
		
		Debug.Log ("ISCUSTOMSTATIC: " + results [0] + " || OnStaticClosed");
	}

	/// <summary>
	/// Interstitial show failures are logged as "ShowAdFailed", while the rewarded counterpart uses
	/// "ShowFailed".
	/// </summary>
	private void ReportStaticShowFailed(string className) {
		string platformName = className;
		className = className.ToLower ();

		if ( className.Contains ("admob") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Admob", "ShowAdFailed");
		}
		else if( className.Contains ("adcolony") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_AdColony", "ShowAdFailed");
		}
		else if( className.Contains ("applovin") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_AppLovin", "ShowAdFailed");
		}
		else if( className.Contains ("facebook") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Facebook", "ShowAdFailed");
		}
		else if( className.Contains ("unityads") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_UnityAds", "ShowAdFailed");
		}
		else if( className.Contains ("vungle") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Vungle", "ShowAdFailed");
		}
		else {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_" + platformName, "ShowAdFailed");
		}
	}

	public void OnStaticShowFailed(string receivedParams) {
		string[] results = GetParamsHelper(receivedParams);

		ReportStaticShowFailed (results[0]);
		
		Debug.Log ("ISCUSTOMSTATIC: " + results [0] + " || OnStaticShowFailed");
	}

	/// <summary>
	/// Click events are reported only for interstitials; no rewarded click handler exists in this
	/// class.
	/// </summary>
	private void ReportStaticClicked(string className) {
		string platformName = className;
		className = className.ToLower ();

		if ( className.Contains ("admob") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Admob", "Clicked");
		}
		else if( className.Contains ("adcolony") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_AdColony", "Clicked");
		}
		else if( className.Contains ("applovin") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_AppLovin", "Clicked");
		}
		else if( className.Contains ("facebook") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Facebook", "Clicked");
		}
		else if( className.Contains ("unityads") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_UnityAds", "Clicked");
		}
		else if( className.Contains ("vungle") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_Vungle", "Clicked");
		}
		else {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Interstitial_" + platformName, "Clicked");
		}
	}

	public void OnStaticClicked(string receivedParams) {
		string[] results = GetParamsHelper(receivedParams);

		ReportStaticClicked (results[0]);
		
		Debug.Log ("ISCUSTOMSTATIC: " + results [0] + " || OnStaticClicked");
	}

	/// <summary>
	/// Rewarded counterpart of ReportStaticStatus, with the same "Loaded" and "Notloaded"
	/// parameters but the "IronSource_Rewarded_" prefix and the "RewardStatus" event string.
	/// </summary>
	private void ReportRewardStatus(string className, string loaded, string notLoaded) {
		string platformName = className;
		className = className.ToLower ();

		Dictionary<string, object> statusParams = new Dictionary<string, object> { { "Loaded", loaded }, { "Notloaded", notLoaded } };

		if ( className.Contains ("admob") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Admob", "RewardStatus", statusParams);
		}
		else if( className.Contains ("adcolony") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_AdColony", "RewardStatus", statusParams);
		}
		else if( className.Contains ("applovin") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_AppLovin", "RewardStatus", statusParams);
		}
		else if( className.Contains ("facebook") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Facebook", "RewardStatus", statusParams);
		}
		else if( className.Contains ("unityads") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_UnityAds", "RewardStatus", statusParams);
		}
		else if( className.Contains ("vungle") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Vungle", "RewardStatus", statusParams);
		}
		else {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_" + platformName, "RewardStatus", statusParams);
		}
	}

	/// <summary>
	/// Follows the same three-field contract as OnStaticStatus, so empty loaded or not-loaded
	/// fields pass without warning and missing fields throw.
	/// </summary>
	public void OnRewardStatus(string receivedParams) {
		string[] results = GetParamsHelper(receivedParams, true);

		ReportRewardStatus (results[0], results[1], results[2]);

		Debug.Log ("ISCUSTOMREWARD: " + results [0] + UNITY_SPLITTER + results[1] + " :: " + results[2] + " || OnRewardStatus");
	}

	/// <summary>
	/// Reports that a rewarded video granted its reward, logged as "RewardVideoRewarded".
	/// </summary>
	private void ReportVideoRewarded(string className) {
		string platformName = className;
		className = className.ToLower ();

		if ( className.Contains ("admob") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Admob", "RewardVideoRewarded");
		}
		else if( className.Contains ("adcolony") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_AdColony", "RewardVideoRewarded");
		}
		else if( className.Contains ("applovin") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_AppLovin", "RewardVideoRewarded");
		}
		else if( className.Contains ("facebook") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Facebook", "RewardVideoRewarded");
		}
		else if( className.Contains ("unityads") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_UnityAds", "RewardVideoRewarded");
		}
		else if( className.Contains ("vungle") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Vungle", "RewardVideoRewarded");
		}
		else {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_" + platformName, "RewardVideoRewarded");
		}
	}

	public void OnRewardVideoRewarded(string receivedParams) {
		string[] results = GetParamsHelper(receivedParams);

		ReportVideoRewarded (results[0]);
		
		Debug.Log ("ISCUSTOMREWARD: " + results [0] + " || OnRewardVideoRewarded");
	}

	/// <summary>
	/// A rewarded show start is logged as "ShowVideo" rather than the interstitial "ShowAd".
	/// </summary>
	private void ReportRewardShow(string className) {
		string platformName = className;
		className = className.ToLower ();

		if ( className.Contains ("admob") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Admob", "ShowVideo");
		}
		else if( className.Contains ("adcolony") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_AdColony", "ShowVideo");
		}
		else if( className.Contains ("applovin") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_AppLovin", "ShowVideo");
		}
		else if( className.Contains ("facebook") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Facebook", "ShowVideo");
		}
		else if( className.Contains ("unityads") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_UnityAds", "ShowVideo");
		}
		else if( className.Contains ("vungle") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Vungle", "ShowVideo");
		}
		else {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_" + platformName, "ShowVideo");
		}
	}

	public void OnRewardShow(string receivedParams) {
		string[] results = GetParamsHelper(receivedParams);

		ReportRewardShow (results[0]);
		
		Debug.Log ("ISCUSTOMREWARD: " + results [0] + " || OnRewardShow");
	}

	private void ReportRewardClosed(string className) {
		string platformName = className;
		className = className.ToLower ();

		if ( className.Contains ("admob") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Admob", "Closed");
		}
		else if( className.Contains ("adcolony") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_AdColony", "Closed");
		}
		else if( className.Contains ("applovin") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_AppLovin", "Closed");
		}
		else if( className.Contains ("facebook") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Facebook", "Closed");
		}
		else if( className.Contains ("unityads") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_UnityAds", "Closed");
		}
		else if( className.Contains ("vungle") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Vungle", "Closed");
		}
		else {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_" + platformName, "Closed");
		}
	}

	public void OnRewardClosed(string receivedParams) {
		string[] results = GetParamsHelper(receivedParams);

		ReportRewardClosed (results[0]);
		
		Debug.Log ("ISCUSTOMREWARD: " + results [0] + " || OnRewardClosed");
	}

	/// <summary>
	/// Despite having no Reward prefix, this reports under "IronSource_Rewarded_" and is called
	/// only by OnRewardShowFailed, never by OnStaticShowFailed.
	/// </summary>
	private void ReportShowFailed(string className) {
		string platformName = className;
		className = className.ToLower ();

		if ( className.Contains ("admob") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Admob", "ShowFailed");
		}
		else if( className.Contains ("adcolony") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_AdColony", "ShowFailed");
		}
		else if( className.Contains ("applovin") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_AppLovin", "ShowFailed");
		}
		else if( className.Contains ("facebook") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Facebook", "ShowFailed");
		}
		else if( className.Contains ("unityads") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_UnityAds", "ShowFailed");
		}
		else if( className.Contains ("vungle") ) {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_Vungle", "ShowFailed");
		}
		else {
			MicroAnalytics.LogEvent ("MediationTest", "IronSource_Rewarded_" + platformName, "ShowFailed");
		}
	}

	/// <summary>
	/// An empty class name is warned about but still reported: "" matches no network, so the label
	/// becomes just "IronSource_Rewarded_".
	/// </summary>
	public void OnRewardShowFailed(string receivedParams) {
		string[] results = GetParamsHelper(receivedParams);

		ReportShowFailed (results[0]);
		
		Debug.Log ("ISCUSTOMREWARD: " + results [0] + " || OnRewardShowFailed");
	}
}
