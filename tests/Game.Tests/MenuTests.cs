/*
 * Drives the main menu end to end through GameRun, which takes text commands ("click X", "wait N",
 * "screen", "pause", "back") and returns the logged output. GameRun also has Type/Get/Set/Call
 * helpers that reach game state by reflection. Every test begins with Start, which makes a fresh
 * temp data folder. Start can first rewrite the copied container's unlock-time list, or open and
 * dispose an earlier session there to buy VIP or seed prefs, before the run under test loads that
 * folder. Tests check persistence by disposing a run and opening a new GameRun on its DataDir.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	// Jobs 8, 9, 16-19 from the main menu: trick unlock timer, video gift, options, VIP, leaderboards, back button.
	public class MenuTests
	{
		// Starts on a data folder whose container has TimesToDunkUnlock = times (when given), after an earlier start
		// on it that bought VIP with billing set to paid (when vip) and set PlayerPrefsAdapter values.
		static GameRun Start(string times = null, bool vip = false, params (string name, object value)[] prefs)
		{
			// A new temp folder per call keeps saved prefs and purchases from leaking between
			// tests.
			string dir = Directory.CreateTempSubdirectory("game-test").FullName;
			// The copy is written only when times is given; Replace swaps the literal
			// "1;5;15;30;60" list and leaves the text unchanged if that literal is absent.
			if (times != null)
				File.WriteAllText(Path.Combine(dir, "gtm_container.json"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gtm_container.json"))
					.Replace("\"1;5;15;30;60\"", "\"" + times + "\""));
			// The preparing session is disposed before the returned run opens the same folder, so
			// the returned run loads whatever the preparing session saved.
			if (vip || prefs.Length > 0)
				using (var first = new GameRun(dir))
				{
					// Pay makes billing answer as paid, so the NoAds click completes a purchase;
					// the half-second wait lets it finish before disposal.
					if (vip)
						first.Pay().Do("click NoAds", "wait 0.5");
					foreach (var (name, value) in prefs)
						first.Set(first.Type("PlayerPrefsAdapter"), name, value);
				}
			return new GameRun(dir);
		}

		static object Prefs(GameRun run, string name) => run.Get(run.Type("PlayerPrefsAdapter"), name);

		static bool Vip(GameRun run) => (bool)run.Get(run.Type("VIP"), "IsVIPAccount");

		[Fact]
		public void ClaimUnlocksTheNextDunkSavesItAndSchedulesItsNotification()
		{
			using var run = Start();
			Assert.Contains("text NextDunk: TOMAHAWK", run.Do("screen"));
			string shown = run.Do("click Claim", "screen");
			Assert.Contains("text UnlockedDunk: TOMAHAWK", shown);
			Assert.Contains("Sound Confetti", shown);
			Assert.Contains("text UnlockedDunks: 4/8", run.Do("wait 3", "screen"));
			// After the claim, the notification names the dunk that follows the one just unlocked.
			Assert.Equal("Backflip", Prefs(run, "NotificationDunk"));
			// The unlock time is stamped in UTC within the last ten seconds, i.e. at the claim
			// itself.
			Assert.InRange(((DateTime)Prefs(run, "LastTrickUnlockTime") - DateTime.UtcNow).TotalSeconds, -10, 0);
			// Disposing first makes the reopened run read only what was saved to disk.
			run.Dispose();
			using var again = new GameRun(run.DataDir);
			string screen = again.Do("screen");
			Assert.Contains("text UnlockedDunks: 4/8", screen);
			// The wait restarts at the claim, so a few seconds later just under five minutes
			// remain (0:04:5x).
			Assert.Matches("TimeToNextDunk: 0:04:5", screen);
			// Pausing schedules the dunk notification one day (86400 s) ahead, naming the next
			// dunk.
			Assert.Matches("Notification scheduled #1 in 86400 s: .*Backflip", again.Do("pause"));
			// With the wait over but no next dunk in the database, the menu shows the all-unlocked skin.
			var infos = (System.Collections.IList)again.Get(again.Get(again.Type("TricksDB"), "Instance"), "dunkInfos");
			// Removing the Backflip entry from the live dunk list leaves no next dunk to unlock.
			infos.Remove(System.Linq.Enumerable.Single(System.Linq.Enumerable.Cast<object>(infos), i => again.Get(i, "Type").ToString() == "Backflip"));
			// Setting the live unlocker's last unlock time to DateTime.MinValue makes the wait
			// count as long over.
			again.Set(again.Type("UnityEngine.Object").GetMethod("FindObjectOfType", Type.EmptyTypes).MakeGenericMethod(again.Type("NewTrickUnlocker")).Invoke(null, null),
				"lastTrickUnlockedTime", DateTime.MinValue);
			// Resume, wait and pause again so the menu refreshes before the screen is read.
			string none = again.Do("resume", "wait 0.5", "pause", "screen");
			Assert.DoesNotContain("Exception", none);
			Assert.Contains("text Soon: NEW DUNKS SOON", none);
		}

		// A first run (seed 1: tutorial V3) through its three slides to a crash without a tap: no continue while
		// the tutorial runs, so the main menu comes back.
		static string RunToCrash(GameRun run, params string[] taps) =>
			run.Do("click Start", "wait 1.1", "click TutorialNext", "wait 1.1", "click TutorialNext", "wait 1.1", "click TutorialNext") + run.Do(taps) + run.Do("wait 6", "screen");

		[Fact]
		public void VideoGiftAfterARunAddsCoinsForTheWatchedAdAndSavesThem()
		{
			// A fresh unlock stamp keeps Claim off the menu, so the button lists below end with
			// Gift or NoAds.
			using var run = Start(null, false, ("LastTrickUnlockTime", DateTime.UtcNow));
			string menu = RunToCrash(run);
			Assert.Contains("buttons: Start, Store, Options, VIP, Leaderboards, NoAds, Gift", menu);
			Assert.Contains("text GiftCoins: 50", menu);
			string shown = run.Do("click Gift", "wait 3", "screen");
			Assert.Contains("Ad rewarded shown", shown);
			Assert.Contains("text Coins: 50", shown);
			// The trailing newline proves Gift is gone entirely, not just moved.
			Assert.Contains("buttons: Start, Store, Options, VIP, Leaderboards, NoAds\n", shown);
			Assert.Equal(1, Prefs(run, "VideoGiftCollectedTimes"));
			run.Dispose();
			using var again = new GameRun(run.DataDir);
			Assert.Contains("text Coins: 50", again.Do("screen"));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void BuyingVipGoesToBillingAndOnlyAPaidAnswerMakesVip(bool paid)
		{
			using var run = Start();
			// Without Pay, billing answers the purchase as canceled.
			if (paid)
				run.Pay();
			string shown = run.Do("click VIP", "click BuyVIP", "wait 0.5", "screen");
			Assert.Contains(paid ? "Purchase com.telrenex.mascotdunks.noads: Purchase successful." : "Purchase com.telrenex.mascotdunks.noads: User canceled.", shown);
			Assert.DoesNotContain("LOADING", shown);
			// A canceled purchase leaves the VIP screen open with BuyVIP still offered.
			Assert.Equal(!paid, shown.Contains("buttons: BuyVIP, Back"));
			run.Dispose();
			using var again = new GameRun(run.DataDir);
			Assert.Equal(paid, Vip(again));
			Assert.Contains(paid ? "buttons: Back" : "buttons: BuyVIP, Back", again.Do("click VIP", "screen"));
			// VIP halves the mascot price: 50 instead of 100.
			Assert.Equal(paid ? 50 : 100, again.Call(Activator.CreateInstance(again.Type("NextDrawInfo")), "GetCurrentMascotPrice"));
			// Resetting the saved _adsFreeTime value leaves VIP as the only thing deciding whether
			// the post-crash interstitial shows.
			again.Call(again.Type("UnityEngine.PlayerPrefs"), "SetString", "_adsFreeTime", "0");
			again.Do("click Back");
			Assert.Equal(!paid, RunToCrash(again).Contains("Ad interstitial shown"));
		}

		[Fact]
		public void OptionsToggleSavedSoundAtOnceRateOpensTheStoreAndBackReturns()
		{
			using var run = Start();
			Assert.Contains("buttons: SFX, Rate, Back", run.Do("click Options", "screen"));
			Assert.Contains("text SFXOff: SFX OFF", run.Do("click SFX", "screen"));
			// The SFX flag is saved as soon as it is toggled, before leaving Options.
			Assert.Equal(false, Prefs(run, "SFX"));
			Assert.Contains("OpenURL market://details?id=com.example.mascotdunks", run.Do("click Rate"));
			Assert.Contains("buttons: Start, Store, Options, VIP, Leaderboards, NoAds, Claim", run.Do("click Back", "screen"));
			// With SFX off, claiming plays no confetti, unlike the claim in the first test.
			Assert.DoesNotContain("Sound Confetti", run.Do("click Claim"));
		}

		[Fact]
		public void LeaderboardsButtonShowsTheBoardOrLogsInAndEachDunkUnlocksItsAchievementOnce()
		{
			using var run = Start();
			string shown = run.Do("click Leaderboards");
			Assert.Contains("Social: leaderboard UI shown", shown);
			Assert.Contains("GA Onboarding / FirstTimes / LeaderboardsVisited / 1", shown);
			// Swapping in a new local social user changes the branch: the next click logs in
			// instead of showing the board.
			run.Set(run.Type("UnityEngine.SocialPlatforms.Local"), "user", Activator.CreateInstance(run.Type("UnityEngine.SocialPlatforms.LocalUser"), true));
			shown = run.Do("click Leaderboards");
			Assert.Contains("RankingCloud: login succeeded", shown);
			Assert.DoesNotContain("leaderboard UI", shown);
			// Both clicks are counted, whichever branch they took.
			Assert.Equal(2, Prefs(run, "LeaderboardVisitedTimes"));
			// Four dunks (three unlocked): each dunk's achievement is reported once.
			string played = RunToCrash(run, "wait 2.5", "tap", "wait 1.3", "tap", "wait 2.7", "tap", "wait 1.3", "tap", "wait 2.7", "tap", "wait 1.3", "tap", "wait 2.7", "tap", "wait 1.3", "tap");
			Assert.Contains("ContinueScore: 4", played);
			// Each achievement is reported exactly once, though dunks repeat within the run.
			foreach (var dunk in new[] { "WINDMILL", "STAR", "TWINE" })
				Assert.Single(Regex.Matches(played, "Social: achievement " + dunk + " progress 100"));
		}

		[Fact]
		public void BackClosesTheOverlaysThenQuitsAfterFlushingNotificationsAndAnalytics()
		{
			using var run = Start().Pay();
			run.Do("click NoAds", "wait 0.5"); // logs a purchase event to analytics
			Assert.DoesNotContain("OptionsScene", run.Do("click Options", "back", "screen"));
			Assert.DoesNotContain("VIPExplainScene", run.Do("click VIP", "back", "screen"));
			// In a run past the tutorial: back on the pause screen resumes, back on the continue offer declines it.
			run.Call(run.Get(run.Type("PlayerData"), "Instance"), "SetRecordScore", 5);
			// The first back pauses and the second resumes, so PAUSED is gone.
			Assert.DoesNotContain("PAUSED", run.Do("click Start", "wait 1", "back", "back", "wait 0.5", "screen"));
			// One dunk and a missed tap reach the continue offer with score 1.
			Assert.Contains("ContinueScore: 1", run.Do("wait 1", "tap", "wait 1.3", "tap", "wait 5", "screen"));
			Assert.Contains("LastScore: 1", run.Do("back", "wait 0.5", "screen"));
			// Back on the main menu schedules the notifications and then quits.
			Assert.Contains("Notification scheduled #1", run.Do("back"));
			Assert.True((bool)run.Get(run.Host, "Quit"));
			// Files under MicroNative show that the queued analytics were written out before
			// quitting.
			Assert.NotEmpty(Directory.GetFiles(Path.Combine(run.DataDir, "MicroNative")));
		}

		// The rules these jobs rest on.
		[Theory]
		[InlineData("2;10", 0, "TimeToNextDunk: 0:01:5")]
		[InlineData("2;10", 1, "TimeToNextDunk: 0:09:5")]
		[InlineData("2;10", 3, "TimeToNextDunk: 0:09:5")]
		[InlineData("x;10", 1, "TimeToNextDunk: 0:04:5")]
		[InlineData("2;10", 5, "Soon: NEW DUNKS SOON")]
		public void NextDunkWaitFollowsTheUnlockedCountInTheRemoteListElseTheOwnOneUntilAllAreUnlocked(string times, int claims, string wait)
		{
			// With no claims, a fresh stamp starts the wait at the starting count of three
			// unlocked dunks. Rows: 0 claims uses the first entry (2 min, shown 0:01:5x); 1 claim
			// uses the second (10 min); 3 claims go past the list's end and still show 10 min.
			// With an unparsable entry, 1 claim shows the built-in list's 5 min. 5 claims unlock
			// all 8.
			using var run = Start(times, false, claims == 0 ? new[] { ("LastTrickUnlockTime", (object)DateTime.UtcNow) } : new (string, object)[0]);
			for (int i = 0; i < claims; i++)
			{
				run.Do("click Claim");
				// Between claims the stamp is pushed back so the next Claim is offered; the last
				// claim's stamp is kept so the wait is measured from it.
				if (i < claims - 1)
					run.Set(run.Type("PlayerPrefsAdapter"), "LastTrickUnlockTime", DateTime.MinValue);
				run.Do("wait 1");
			}
			Assert.Contains(wait, run.Do("screen"));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void PastHalfTheWaitTheVideoSkipClaimsAfterTheAdOrAtOnceForVip(bool vip)
		{
			// With three unlocked, the built-in first wait is one minute, so a stamp 40 s old is
			// past half of it and SkipVideo appears.
			using var run = Start(null, vip, ("LastTrickUnlockTime", DateTime.UtcNow.AddSeconds(-40)));
			Assert.Contains("buttons: Start, Store, Options, VIP, Leaderboards, NoAds, SkipVideo", run.Do("screen"));
			string shown = run.Do("click SkipVideo", "wait 3", "screen");
			// VIP claims without the rewarded ad.
			Assert.Equal(!vip, shown.Contains("Ad rewarded shown"));
			Assert.Contains("text UnlockedDunks: 4/8", shown);
		}

		[Theory]
		[InlineData(10, true)]
		[InlineData(1, false)]
		public void VipGetsTheVideoGiftWithoutAnAdOnlyAfterTheCooldown(int minutesSinceLastGift, bool offered)
		{
			// Rows: a gift 10 minutes ago is offered again and one 1 minute ago is not, so the
			// cooldown lies between.
			using var run = Start(null, true, ("LastTrickUnlockTime", DateTime.UtcNow), ("VideoGiftCollectedTime", DateTime.UtcNow.AddMinutes(-minutesSinceLastGift)));
			Assert.Equal(offered, RunToCrash(run).Contains("NoAds, Gift"));
			if (offered)
			{
				string shown = run.Do("click Gift", "wait 3", "screen");
				Assert.DoesNotContain("Ad rewarded shown", shown);
				Assert.Contains("text Coins: 50", shown);
			}
		}
	}
}
