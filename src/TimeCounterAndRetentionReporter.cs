/*
 * Tracks time spent in the app and in gameplay, and reports retention and engagement events. A
 * coroutine ticks once a second and stamps the last-online time. It adds to session, total app and
 * gameplay time, and to a per-day gameplay seconds counter kept in PlayerPrefs by days since
 * install. When the day count passes the stored maximum, it reports the finished days. On start it
 * counts the run and reports retention milestones crossed since the last report. On regaining
 * focus after a gap of two minutes or more, it asks GAHelper to report the session.
 */
using UnityEngine;
using System.Collections;
using System;


public class TimeCounterAndRetentionReporter : MonoBehaviour {

	const string TIME_COUNTER_LAST_TIME_ONLINE="TIME_COUNTER_LAST_TIME_ONLINE";
	const string TIME_COUNTER_LAST_TIME_REPORTED_RETENTION="TIME_COUNTER_LAST_TIME_REPORTED_RETENTION";
	const string SECONDS_SPENT_IN_GAME_IN_DAY="SECONDS_SPENT_IN_GAME_IN_DAY";
	/// <summary>
	/// Minimum gap since the last tick for a return to focus to count as a new session.
	/// </summary>
	const int TIMEOUT_SESSION = 2;//in minutes
	/// <summary>
	/// Days beyond this are neither counted nor reported, so per-day keys exist only for days 0 to
	/// 30.
	/// </summary>
	const int RETENTION_ENGAGEMENT_STOP_MAX_VALUE = 30;//in days

	private DateTime LastTimeOnline{
		get{
			// With no stored value this returns now, so the first focus check sees no gap.
			return DateTime.Parse( PlayerPrefs.GetString(TIME_COUNTER_LAST_TIME_ONLINE,System.DateTime.Now.ToString()));
		}
		set{
			PlayerPrefs.SetString(TIME_COUNTER_LAST_TIME_ONLINE,value.ToString());
		}
	}

	private DateTime LastTimeReportedRetention{
		get{
			// When nothing is stored, a fixed earlier time is used; the resulting negative day
			// count makes milestone 0 qualify on the first start.
			return DateTime.Parse( PlayerPrefs.GetString(TIME_COUNTER_LAST_TIME_REPORTED_RETENTION,new DateTime(2016,1,1).ToString()));
		}
		set{
			PlayerPrefs.SetString(TIME_COUNTER_LAST_TIME_REPORTED_RETENTION,value.ToString());
		}
	}

	void Start(){
		PlayerPrefsAdapter.TotalAppRunTimes++;
		PlayerPrefsAdapter.InstallTime = System.DateTime.Now;
		StartCoroutine (CounterCoroutine ());
        
		ReportRetention ();

		if (PlayerPrefsAdapter.TotalAppRunTimes == 1) {
			SelbeDor.Onboarding.FirstTimes.AppStarted.LogEvent();
		}
	}

	void OnApplicationFocus(bool focused){
		if (focused) {
			if ((System.DateTime.Now - LastTimeOnline).TotalMinutes >= TIMEOUT_SESSION) {
				LastTimeOnline = System.DateTime.Now;
				if (GAHelper.Instance != null) {
					GAHelper.Instance.ReportOnceASession ();
				}
			}
		}
	}

	/// <summary>
	/// Check if in the period between LastTimeReported & now game should report player's retention. Then report.
	/// </summary>
	private void ReportRetention(){
		var lastTimeReported = LastTimeReportedRetention - PlayerPrefsAdapter.InstallTime;
		var now = System.DateTime.Now - PlayerPrefsAdapter.InstallTime;
		// Example: last report on day 1 and now day 4 since install reports milestones 2 and 3.
		// Milestones passed while the app was not opened are still reported on the next start.
		int[] daysToCheck = new int[]{0,1,2,3,5,7,10,14};

		foreach(int v in daysToCheck){
			if(lastTimeReported.Days<v && now.Days>=v){
				GAHelper.Instance.ReportRetention(v);
			}
		}
		// Stamped after reporting so the next start reports only milestones crossed after this
		// point.
		LastTimeReportedRetention = System.DateTime.Now;
	}

	IEnumerator CounterCoroutine(){

		while(true){
			yield return new WaitForSeconds(1f);		
			// Refreshed every tick, so the gap measured on focus is how long the counter was not
			// running.
			LastTimeOnline = System.DateTime.Now;
			int retentionDay = GetRetentionDay ();

			PlayerPrefsAdapter.SessionTime ++;
			PlayerPrefsAdapter.TotalTimeInApp += TimeSpan.FromSeconds (1);
			if (GameplayManager.isInGameplay) {
				PlayerPrefsAdapter.TotalGameplayTime += TimeSpan.FromSeconds (1);
				if (retentionDay <= RETENTION_ENGAGEMENT_STOP_MAX_VALUE) {
					AddSecondsSpentInGameInDay (retentionDay, 1);
				}
			}


			if (retentionDay > PlayerPrefsAdapter.MaxRetentionDay) {
				// Reports each finished day from the stored maximum up to the day before the
				// current one; for example, a maximum of 2 on day 5 reports days 2, 3 and 4.
				for (int i = PlayerPrefsAdapter.MaxRetentionDay; i < retentionDay; i++) {
					if (i <= RETENTION_ENGAGEMENT_STOP_MAX_VALUE) {
						ReportSecondsSpentInGameInDay (i);
					}
				}
				PlayerPrefsAdapter.MaxRetentionDay = retentionDay;
			}



		}
	}

	void ReportSecondsSpentInGameInDay(int day){
		int secondsSpent = GetSecondsSpentInGameInDay (day);
		SelbeDor.PlayerInfo.Engagement.Separate.LogEvent (day, secondsSpent);
		// The cumulative total adds days 0 through this day inclusive.
		int sumSecondsInAllDays = GetSumSecondsSpentInGameInAllDays (day);
		SelbeDor.PlayerInfo.Engagement.Cumulative.LogEvent (day, sumSecondsInAllDays);
	}

	int GetSumSecondsSpentInGameInAllDays(int maxDay){
		int result = 0;
		for (int i = 0; i <= maxDay; i++) {
			result += GetSecondsSpentInGameInDay (i);
		}
		return result;
	}

	int GetRetentionDay(){
		return (System.DateTime.Now-PlayerPrefsAdapter.InstallTime).Days;
	}

	void AddSecondsSpentInGameInDay(int day,int seconds){
		// Each day's seconds live under their own key: the base name, '-' and the day number.
		PlayerPrefs.SetInt (SECONDS_SPENT_IN_GAME_IN_DAY+"-"+day, GetSecondsSpentInGameInDay(day) + seconds);
	}

	int GetSecondsSpentInGameInDay(int day){
		return PlayerPrefs.GetInt (SECONDS_SPENT_IN_GAME_IN_DAY+"-"+day,0);
	}

}
