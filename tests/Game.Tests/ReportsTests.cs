/*
 * Checks notification scheduling, play time and retention reports, sound playback, the
 * once-per-install app check, the container loader and analytics bucketing. Most tests use GameRun
 * and read its logged output. The retention test instead edits PlayerPrefs.json between launches
 * to fake an install date and past days. The last two tests call game types directly: one feeds a
 * hand-built container JSON to the loader, the other reads the static analytics event list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Jobs 25-29 (notifications, retention and play time, sound, installed apps, GTM container loader), their rules,
	// and the analytics bucketing rules they rest on.
	public class ReportsTests
	{
		[Fact]
		public void PauseOrQuitSchedulesTheDunkNotificationsAndResumeCancelsThem()
		{
			using var run = new GameRun();
			string paused = run.Do("pause");
			// Three notifications go out at one, three and seven days (86400, 259200, 604800 s).
			Assert.Contains("Notification scheduled #1 in 86400 s: Mascot Dunks", paused);
			Assert.Contains("Notification scheduled #2 in 259200 s", paused);
			Assert.Contains("Notification scheduled #3 in 604800 s", paused);
			Assert.Contains("Notifications cancelled: 3", run.Do("resume"));
			// Back on the menu schedules them again before quitting.
			Assert.Contains("Notification scheduled #3 in 604800 s", run.Do("back"));
			Assert.True((bool)run.Get(run.Host, "Quit"));
		}

		[Fact]
		public void NotificationDelaysFollowTheDunkTimeAndTheIntervalsUnlessDisabled()
		{
			using var run = new GameRun();
			var adapter = run.Get(run.Type("JalvoVio.LocalNotificationAdapter"), "Instance");
			var manager = run.Get(run.Type("AndroidNotificationManager"), "Instance");
			// Sets the interval list and the saved dunk date, pauses, reads the scheduled delays,
			// then resumes and checks that resume cleared them.
			int[] Delays(double dunkIn, params int[] intervals)
			{
				run.Set(adapter, "notificationEverySeconds", new List<int>(intervals));
				run.Set(run.Type("PlayerPrefsAdapter"), "NotificationDate", DateTime.UtcNow.AddSeconds(dunkIn));
				run.Do("pause");
				var delays = ((IEnumerable)run.Get(manager, "Scheduled")).Cast<object>().Select(n => (int)run.Get(n, "Time")).ToArray();
				run.Do("resume");
				Assert.Empty((IEnumerable)run.Get(manager, "Scheduled"));
				return delays;
			}
			// Rows: a dunk an hour off takes the first slot instead of 600, with its half second
			// dropped; one 100 s off leaves the intervals as they are; one 5 s off drops the 600
			// entry. With no intervals, only a far enough dunk is scheduled.
			Assert.Equal(new[] { 3600, 86400 }, Delays(3600.5, 600, 86400));
			Assert.Equal(new[] { 600, 86400 }, Delays(100.5, 600, 86400));
			Assert.Equal(new[] { 86400 }, Delays(5, 600, 86400));
			Assert.Equal(new[] { 3600 }, Delays(3600.5));
			Assert.Empty(Delays(5));

			string dir = Directory.CreateTempSubdirectory("game-test").FullName;
			string container = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gtm_container.json"));
			// Guards that the Replace below really turns notifications off.
			Assert.Contains("\"EnableNotifications\": true", container);
			File.WriteAllText(Path.Combine(dir, "gtm_container.json"), container.Replace("\"EnableNotifications\": true", "\"EnableNotifications\": false"));
			using var off = new GameRun(dataDir: dir);
			Assert.DoesNotContain("Notification scheduled", off.Do("pause", "resume", "back"));
		}

		[Fact]
		public void PlayTimeIsCountedAndSavedEverySecondAndRetentionDayZeroReported()
		{
			using var run = new GameRun();
			Assert.Contains("GA PlayerInfo / Retention / Day-00 / 1", run.Output);
			var prefs = run.Type("PlayerPrefsAdapter");
			run.Do("wait 2");
			// Time on the menu adds nothing to gameplay time.
			Assert.Equal(TimeSpan.Zero, run.Get(prefs, "TotalGameplayTime"));
			// A record above zero lets Start go straight into a run.
			run.Call(run.Get(run.Type("PlayerData"), "Instance"), "SetRecordScore", 5);
			run.Do("click Start", "wait 2");
			// Session and app time count all 4 s: 2 on the menu plus 2 after Start.
			Assert.Equal(4, (int)run.Get(prefs, "SessionTime"));
			Assert.Equal(4, ((TimeSpan)run.Get(prefs, "TotalTimeInApp")).TotalSeconds);
			// Gameplay time counts only the run, so at most the 2 s waited after Start.
			Assert.InRange(((TimeSpan)run.Get(prefs, "TotalGameplayTime")).TotalSeconds, 1, 2);
			Assert.Equal(1, (int)run.Get(prefs, "TotalAppRunTimes"));
		}

		[Fact]
		public void RetentionDaysEngagementSessionAndDailyValuesAreReportedOnceADay()
		{
			string file = Path.Combine(Directory.CreateTempSubdirectory("game-test").FullName, "PlayerPrefs.json");
			string Launch(Dictionary<string, string> set)
			{
				// The first launch has no file yet, so the given values themselves form the file.
				var prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : set;
				foreach (var pair in set) prefs[pair.Key] = pair.Value;
				File.WriteAllText(file, JsonSerializer.Serialize(prefs));
				using var run = new GameRun(dataDir: Path.GetDirectoryName(file));
				return run.Do("wait 1.1");
			}
			// Installed six days and an hour ago, so today is day 6.
			DateTime now = DateTime.Now, install = now.AddDays(-6).AddHours(-1);
			// A new session (last online an hour ago) on a new day for the daily values.
			var newSession = new Dictionary<string, string> { ["TIME_COUNTER_LAST_TIME_ONLINE"] = "s" + now.AddHours(-1),
				["GA_HELPER_LAST_TIME_ONCE_DAY_REPORTED"] = "s" + now.AddDays(-2), ["SessionTime"] = "i42" };
			string seen = Launch(new Dictionary<string, string>(newSession) {
				["InstallTime"] = "s" + install.ToBinary(),
				["TIME_COUNTER_LAST_TIME_REPORTED_RETENTION"] = "s" + install.AddDays(2).AddHours(1),
				["MaxRetentionDay"] = "i4", ["SECONDS_SPENT_IN_GAME_IN_DAY-3"] = "i20", ["SECONDS_SPENT_IN_GAME_IN_DAY-4"] = "i30",
				["TotalGameplayTime"] = "s" + TimeSpan.FromMinutes(30).Ticks, ["TotalTimeInApp"] = "s" + TimeSpan.FromMinutes(60).Ticks });
			// Only days 3 and 5 are reported here, not day 6.
			Assert.Equal(new[] { "Day-03", "Day-05" }, Regex.Matches(seen, "Retention / (Day-\\d+)").Select(m => m.Groups[1].Value));
			Assert.Contains("GA PlayerInfo / Gameplay / SessionTime / 42", seen);
			// 30 of 60 minutes were gameplay: ratio 50.
			Assert.Contains("GA PlayerInfo / TimeRatio / GameplayTimeToTotalTime / 50", seen);
			Assert.Contains("GA PlayerPerformance / Record / 0 / 1", seen);
			Assert.Contains("Engagement / Separate. Day-04 / 30", seen);
			// Cumulative day 4 adds the stored days: 20 + 30 = 50.
			Assert.Contains("Engagement / Cumulative. Day-04 / 50", seen);
			Assert.Contains("Engagement / Separate. Day-05 / 0", seen);
			Assert.DoesNotContain("Day-06 /", seen);
			// The newest day reached is saved as 6.
			Assert.Contains("\"MaxRetentionDay\":\"i6\"", File.ReadAllText(file));
			// The same day: no retention or engagement again; a new session still reports itself and (due again) the daily values.
			string session = Launch(newSession);
			Assert.DoesNotMatch("Retention|Engagement", session);
			Assert.Contains("SessionTime / 42", session);
			Assert.Contains("GameplayTimeToTotalTime", session);
			// With no values changed, the previous launch's online time is recent, so nothing
			// counts as a new session or a new day.
			Assert.DoesNotMatch("Retention|Engagement|SessionTime|TimeRatio", Launch(new Dictionary<string, string>()));
		}

		[Fact]
		public void SoundsPlayTheirClipsOnTheirGroupsAndAreSilentWithSfxOff()
		{
			using var run = new GameRun();
			Assert.Contains("Sound MenuMusic", run.Output);
			run.Call(run.Get(run.Type("SoundManager"), "Instance"), "PlayOnMascotDunkSuccess", 1);
			// One dunk-success call plays four clips in this order.
			Assert.Matches("Sound CrowdHappy\\s+Sound BasketDunk\\s+Sound Comment\\s+Sound Jingle2", run.Do("wait 1"));
			// With SFX off, starting a run logs no sound line at all.
			string off = run.Do("click Options", "click SFX", "click Back", "click Start", "wait 1");
			Assert.DoesNotContain("Sound ", off);
			Assert.Contains("RunStarted", off);
		}

		[Fact]
		public void EachSisterAppIsCheckedOncePerInstall()
		{
			using var run = new GameRun();
			Assert.Single(Regex.Matches(run.Output, "GA Other / InstalledAppsReporter / None / 1"));
			using var again = new GameRun(dataDir: run.DataDir);
			// The second launch on the same folder skips the check entirely.
			Assert.DoesNotContain("InstalledAppsReporter", again.Output);
		}

		[Fact]
		public void GtmLoaderFillsEditorValuesFromAnExportedContainer()
		{
			// Wraps a value in the single-template parameter shape the container uses.
			string Param(string value) => "[{\"type\":\"TEMPLATE\",\"key\":\"value\",\"value\":\"" + value + "\"}]";
			// The "u" variable is dropped from the result. The quoted dictionary's keyless 'x'
			// entry is skipped, and URLs keep their colons and commas. The experiment's value map
			// is spread into separate keys.
			string json = "{\"containerVersion\":{\"variable\":[" +
				"{\"name\":\"AdTimeBetweenAds\",\"type\":\"c\",\"parameter\":" + Param("30") + "}," +
				"{\"name\":\"Page\",\"type\":\"u\",\"parameter\":" + Param("x") + "}," +
				"{\"name\":\"Defaults\",\"type\":\"vc\",\"parameter\":" + Param("{'MascotPrices':'1;2',\\n 'CrossPromoLink':'http://127.0.0.1:8/a,b', 'x', 'EnableNotifications':'true',\\n}") + "}," +
				"{\"name\":\"Exp\",\"type\":\"gae\",\"parameter\":[{\"type\":\"TEMPLATE\",\"key\":\"experimentId\",\"value\":\"7\"}," +
				"{\"type\":\"LIST\",\"key\":\"variations\",\"list\":[{\"type\":\"MAP\",\"map\":[{\"key\":\"weight\",\"value\":\"50\"}," +
				"{\"key\":\"value\",\"value\":\"{'expKey':'A', 'TopRecordValues':'60,80', 'CountryURL':'http://h:1/c',}\"}]}]}]}]}}";
			var go = new GameObject("GTM");
			var editor = go.AddComponent<GoogleTagEditorMode>();
			editor.jsonFile = new TextAsset(json);
			// The stale "old" entry must be replaced, not kept.
			editor.editorValues = new List<GoogleTagEditorMode.Value> { new GoogleTagEditorMode.Value { key = "old", value = "1" } };
			go.AddComponent<GTMLoaderJSON>().Reload();
			Assert.Equal("AdTimeBetweenAds=30 MascotPrices=1;2 CrossPromoLink=http://127.0.0.1:8/a,b EnableNotifications=true " +
				"expKey=A TopRecordValues=60,80 CountryURL=http://h:1/c Container Version=-1 expKey=",
				string.Join(" ", editor.editorValues.Select(v => v.key + "=" + v.value)));
		}

		[Fact]
		public void AnalyticsValuesAreBucketedByStepOrByBounds()
		{
			// The event list is static and accumulates, so it is cleared first.
			GoogleAnalyticsV4.Events.Clear();
			foreach (int value in new[] { -1, 0, 3, 5, 25, 40 })
				SelbeDor.PlayerPerformance.Record.LogAll(value);
			SelbeDor.PlayerPerformance.TotalDistance.LogAll(12345);
			// Distance's bound event carries the distance as its value (12345, 100000); its step
			// event carries 1.
			SelbeDor.PlayerPerformance.TotalDistance.LogAll(100000);
			// LogEvent logs a single event whose label is the value itself.
			SelbeDor.Onboarding.FirstTimeScore.Score.LogEvent(7);
			var events = GoogleAnalyticsV4.Events;
			Assert.All(events.Take(12), e => Assert.Equal("PlayerPerformance/Record", e.Category + "/" + e.Action));
			Assert.Equal("TotalDistance", events[12].Action);
			Assert.Equal("Onboarding/FirstTimeScore", events.Last().Category + "/" + events.Last().Action);
			Assert.Equal("<0 1, -2--1 1, 0 1, 0-1 1, 2-3 1, 2-3 1, 4-5 1, 4-5 1, 25-34 1, 24-25 1, >=35 1, 40-41 1, " +
				"10000-19999 12345, 10000-19999 1, >=100000 100000, >=100000 1, 7 1", string.Join(", ", events.Select(e => e.Label + " " + e.Value)));
		}
	}
}
