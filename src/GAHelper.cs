/*
 * Sends analytics events through SelbeDor: retention day events, session time and a daily summary.
 * Awake checks whether a full day has passed since the stored timestamp; if so, it sets IsNextDay
 * and restamps. Start then sends the record score, total score and gameplay-to-app-time ratio
 * while IsNextDay is set. Session time is read from PlayerPrefsAdapter, reported and reset to
 * zero.
 */
using UnityEngine;
using System;

public class GAHelper : SA.Common.Pattern.Singleton<GAHelper> {

	const string LAST_TIME_ONCE_DAY_REPORTED_KEY="GA_HELPER_LAST_TIME_ONCE_DAY_REPORTED";

	private int dollarsSpentReported;
	private int dollarsInQueue;
	private Coroutine dollarsQueueCor;

	public  bool WasEverReported {
		get {
			return PlayerPrefs.HasKey (LAST_TIME_ONCE_DAY_REPORTED_KEY);
		}
	}

	public bool IsNextDay{get;set;}

	private DateTime lastTimeOnceDayReported {
		get {
			// The first read stores the current time, so on a fresh install the day check sees
			// zero elapsed days and nothing daily is reported.
			if (!PlayerPrefs.HasKey (LAST_TIME_ONCE_DAY_REPORTED_KEY)) {
				lastTimeOnceDayReported=System.DateTime.Now;
			}
			return DateTime.Parse(PlayerPrefs.GetString(LAST_TIME_ONCE_DAY_REPORTED_KEY));
		}
		set {
			// Stored as the DateTime's text and read back with DateTime.Parse, both using the
			// current culture.
			PlayerPrefs.SetString(LAST_TIME_ONCE_DAY_REPORTED_KEY,value.ToString());
		}
	}

	private void Awake() {
		CheckIfNextDay ();
	}

	void Start(){
		TryReportOnceADay ();
	}

	public void ReportRetention(int days) {
		var eventName=CommonMethods.GetSelbeDorOrder (days);
		SelbeDor.PlayerInfo.Retention.Days.LogEvent(eventName);
	}

	public void ReportOnceASession() {
		SelbeDor.PlayerInfo.Gameplay.SessionTime.LogEvent (PlayerPrefsAdapter.SessionTime);
		// Reset after logging so the next session starts counting from zero.
		PlayerPrefsAdapter.SessionTime = 0;
	}

	private void CheckIfNextDay() {
		if ((DateTime.Now - lastTimeOnceDayReported).TotalDays >= 1) {
			IsNextDay=true;
			lastTimeOnceDayReported=DateTime.Now;
		}
	}

	private void TryReportOnceADay(){
		if(!WasEverReported){
			lastTimeOnceDayReported = System.DateTime.Now;
		}
		if(IsNextDay){
			ReportOnceADay();
		}
	}

	private void ReportOnceADay() {
		SelbeDor.PlayerPerformance.Record.LogAll (Singleton<PlayerData>.Instance.GetRecordScore());
		SelbeDor.PlayerPerformance.TotalDistance.LogAll(Singleton<PlayerData>.Instance.GetTotalScore());
		// Percentage of app time spent in gameplay; for example, 30 gameplay minutes out of 120 in
		// the app logs 25.
		SelbeDor.PlayerInfo.TimeRatio.GameplayTimeToTotalTime.LogEvent (Mathf.RoundToInt ((float)(100 * PlayerPrefsAdapter.TotalGameplayTime.TotalMinutes / PlayerPrefsAdapter.TotalTimeInApp.TotalMinutes)));
	}
}
