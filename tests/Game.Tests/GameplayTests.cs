using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	// Jobs 2-7 (a run, its end, continue, pause, tutorial, interstitial) and the rules they rest on.
	public class GameplayTests
	{
		// Taps of one hop and dunk after Start or Continue (notes-H8-gameplay.md), then the loop from one dunk tap to the next.
		static readonly string[] First = { "wait 2.5", "tap", "wait 1.3", "tap" }, Loop = { "wait 2.7", "tap", "wait 1.3", "tap" };

		// A game before Start, past the tutorial (record set).
		static GameRun Run(int record = 5, string dir = null)
		{
			var run = new GameRun(dir);
			run.Call(Data(run), "SetRecordScore", record);
			return run;
		}

		static object Data(GameRun run) => run.Get(run.Type("PlayerData"), "Instance");

		static object Prefs(GameRun run, string name) => run.Get(run.Type("PlayerPrefsAdapter"), name);

		static object Find(GameRun run, string type) =>
			run.Type("UnityEngine.Object").GetMethod("FindObjectOfType", Type.EmptyTypes).MakeGenericMethod(run.Type(type)).Invoke(null, null);

		static float X(GameRun run) => (float)run.Get(run.Get(run.Get(Find(run, "PlayerController"), "transform"), "position"), "x");

		[Fact]
		public void ARunBouncesDunksAndCrashesOnAWrongTap()
		{
			using var run = Run();
			int coins = (int)run.Call(Data(run), "GetCoinsCount");
			string played = run.Do(First.Prepend("click Start").Append("screen").ToArray());
			Assert.Contains("Sound TrampolinePerfect1", played);
			Assert.Matches("text Score: 1\\s+text SessionCoins: 1\\s+text TrickName: WINDMILL", played);
			Assert.Equal(coins + 1, (int)run.Call(Data(run), "GetCoinsCount"));
			// The next sections come: two more dunks, then a tap just after the throw falls short of the trampoline.
			Assert.Matches("Score: 3(.|\\s)*TrickName: TWINE", run.Do(Loop.Concat(Loop).Append("screen").ToArray()));
			run.Do("wait 2.45");
			Assert.Contains("SectionDeaths / section_2", run.Do("tap", "wait 0.5"));
		}

		[Fact]
		public void ARunEndSavesTheRecordAndTotalReportsThemAndShowsTheMenu()
		{
			using var run = Run(2);
			run.Set(Find(run, "JalvoVio.Internal.Ads.TapdaqRewardAd"), "IsReady", false);
			run.Do(First.Prepend("click Start").Concat(Loop).Concat(Loop).ToArray());
			string end = run.WaitFor("MenuMusic", 8) + run.Do("screen");
			Assert.DoesNotContain("ContinueScene", end);
			Assert.Contains("BEST: 3", end);
			Assert.Equal(new[] { ("leaderboard_best", 3L), ("leaderboard_total", 3L) },
				(IReadOnlyList<(string, long)>)run.Get(run.Type("UnityEngine.SocialPlatforms.Local"), "ReportedScores"));
			run.Dispose();
			using var again = new GameRun(run.DataDir);
			Assert.Equal(3, (int)again.Call(Data(again), "GetRecordScore"));
			Assert.Equal(3, (int)again.Call(Data(again), "GetTotalScore"));
		}

		[Fact]
		public void ACrashOffersOneContinueARunWatchingGoesOnAndDecliningEndsTheRun()
		{
			using var run = Run();
			Assert.Contains("buttons: Continue, NoThanks", run.Do("click Start", "wait 5", "screen"));
			string on = run.Do(First.Prepend("click Continue").Append("screen").ToArray());
			Assert.Contains("Ad rewarded shown", on);
			Assert.Contains("text Score: 1", on);
			Assert.DoesNotContain("ContinueScene", run.WaitFor("MenuMusic", 8));
			Assert.Contains("buttons: Continue, NoThanks", run.Do("click Start", "wait 5", "screen"));
			string menu = run.Do("click NoThanks", "wait 0.5", "screen");
			Assert.Contains("buttons: Start", menu);
			Assert.DoesNotContain("interstitial", menu);
			File.WriteAllText("/tmp/h13/job4.txt", run.Output);
		}

		[Fact]
		public void BackOrPauseStopsTheRunResumeGoesOnAbortShowsTheMenu()
		{
			using var run = Run();
			run.Do("click Start", "wait 1", "back");
			float x = X(run);
			Assert.Contains("buttons: Resume, Abort", run.Do("wait 1", "screen"));
			Assert.Equal(0f, run.Get(run.Type("UnityEngine.Time"), "timeScale"));
			Assert.Equal(x, X(run));
			run.Do("click Resume", "wait 0.5");
			Assert.Equal(1f, run.Get(run.Type("UnityEngine.Time"), "timeScale"));
			Assert.True(X(run) > x + 1);
			Assert.Contains("buttons: Resume, Abort", run.Do("pause", "resume", "screen"));
			Assert.Contains("buttons: Start", run.Do("click Abort", "wait 0.5", "screen"));
			File.WriteAllText("/tmp/h13/job5.txt", run.Output);
		}

		[Theory]
		[InlineData(1, "wait 1.1,click TutorialNext,screen,wait 1.1,click TutorialNext,screen,wait 1.1,click TutorialNext,wait 2.5,tap,wait 1.3,tap")]
		[InlineData(4, "wait 3.3,screen,tap,click TutorialNext,wait 3.2,screen,tap,click TutorialNext,wait 2.6,tap,wait 1")]
		[InlineData(5, "wait 3,screen,click TutorialNext,tap,wait 3,screen,click TutorialNext,tap")]
		public void TheTutorialShowsItsStepsAndEnds(int seed, string steps)
		{
			using var run = new GameRun(seed: seed);
			string shown = run.Do(("click Start,screen," + steps + ",screen").Split(','));
			File.WriteAllText("/tmp/h13/job6-" + seed + ".txt", run.Output);
			Assert.Contains("text Score: 1", shown);
			Assert.True((bool)Prefs(run, "TrampolinesTutorialComplete"));
			Assert.False((bool)run.Get(run.Type("Tutorial"), "IsTutorial"));
		}

		[Fact]
		public void AnInterstitialShowsBetweenRunsAfterTheAdFreeTimeAndTheNextRunPlays()
		{
			using var run = Run();
			run.Call(run.Type("UnityEngine.PlayerPrefs"), "SetString", "_adsFreeTime", "0");
			Assert.Contains("Ad interstitial shown", run.Do("click Start", "wait 5", "click NoThanks", "wait 0.5"));
			Assert.Contains("text Score: 1", run.Do(First.Prepend("click Start").Append("screen").ToArray()));
		}
	}
}
