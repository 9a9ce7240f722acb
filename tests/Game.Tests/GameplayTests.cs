using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Jobs 2-7 (a run, its end, continue, pause, tutorial, interstitial) and the rules they rest on.
	public class GameplayTests
	{
		// Taps of one hop and dunk after Start or Continue, then the loop from one dunk tap to the next.
		static readonly string[] First = { "wait 2.5", "tap", "wait 1.3", "tap" }, Loop = { "wait 2.7", "tap", "wait 1.3", "tap" };

		// A game before Start, past the tutorial (record set).
		static GameRun Run(int record = 5)
		{
			// The run's types live in its own load context, so the record is set through that
			// run's PlayerData by reflection and not through the test's copy.
			var run = new GameRun();
			run.Call(Data(run), "SetRecordScore", record);
			return run;
		}

		/// <summary>
		/// run.Type is needed because typeof(PlayerData) here would name the default-context type,
		/// whose statics are separate from the run's.
		/// </summary>
		static object Data(GameRun run) => run.Get(run.Type("PlayerData"), "Instance");

		static object Prefs(GameRun run, string name) => run.Get(run.Type("PlayerPrefsAdapter"), name);

		/// <summary>
		/// FindObjectOfType&lt;T&gt;() is bound by reflection to the run's own UnityEngine.Object
		/// and type, so the search covers that run's objects only.
		/// </summary>
		static object Find(GameRun run, string type) =>
			run.Type("UnityEngine.Object").GetMethod("FindObjectOfType", Type.EmptyTypes).MakeGenericMethod(run.Type(type)).Invoke(null, null);

		// Sets a private field of an object made here (default context).
		static T With<T>(T target, string field, object value)
		{
			// Only fields declared on T itself are found; a private field of a base class gives
			// null here and SetValue throws.
			typeof(T).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
			return target;
		}

		// Changes one remote-config value of a running game: its container copy is rewritten and reread.
		static void Remote(GameRun run, string name, string value)
		{
			string file = Path.Combine(run.DataDir, "gtm_container.json");
			// The first change starts from the shipped container in the test output folder, and
			// later ones start from the run's copy, so several Remote calls in one test add up.
			var json = JsonNode.Parse(File.ReadAllText(File.Exists(file) ? file : Path.Combine(AppContext.BaseDirectory, "gtm_container.json")));
			json[name] = value;
			File.WriteAllText(file, json.ToJsonString());
			var gtm = run.Get(run.Type("GoogleTagManagerPlugin"), "Instance");
			run.Call(gtm, "Refresh");
			run.Call(gtm, "GetString", name, true);
		}

		// A fresh engine stand-in in the default context, for rule tests that make GameObjects.
		static void Reset()
		{
			string dir = Directory.CreateTempSubdirectory("game-test").FullName;
			// This is the default-context engine, apart from every GameRun's; one new temp folder
			// is passed for both directories, with seed 1.
			EngineHost.Reset(dir, dir, 1);
		}

		/// <summary>
		/// The world x of the player, which grows while the run moves on; the pause test uses it to
		/// see whether time passes.
		/// </summary>
		static float X(GameRun run) => (float)run.Get(run.Get(run.Get(Find(run, "PlayerController"), "transform"), "position"), "x");

		[Fact]
		public void ARunBouncesDunksAndCrashesOnAWrongTap()
		{
			using var run = Run();
			int coins = (int)run.Call(Data(run), "GetCoinsCount");
			// Start followed by First gives one hop and one dunk, and the screen dump afterwards
			// lets the score, coins and trick texts be matched in order.
			string played = run.Do(First.Prepend("click Start").Append("screen").ToArray());
			Assert.Contains("Sound TrampolinePerfect1", played);
			Assert.Matches("text Score: 1\\s+text SessionCoins: 1\\s+text TrickName: WINDMILL", played);
			// The dunk adds one coin to the stored total, which is read before and after.
			Assert.Equal(coins + 1, (int)run.Call(Data(run), "GetCoinsCount"));
			// The next sections come: two more dunks, then a tap just after the throw falls short of the trampoline.
			Assert.Matches("Score: 3(.|\\s)*TrickName: TWINE", run.Do(Loop.Concat(Loop).Append("screen").ToArray()));
			// Passed sections are destroyed with their baskets, which leave the player state event.
			var handlers = ((Delegate)run.Get(run.Type("PlayerStateManager"), "OnPlayerStateChanged")).GetInvocationList();
			// Target is not null itself, so Equals(null) is used: a handler whose basket compares
			// equal to null is one that was left subscribed after its object was destroyed.
			Assert.DoesNotContain(handlers, h => h.Target != null && h.Target.GetType().Name == "BasketActionObject" && h.Target.Equals(null));
			run.Do("wait 2.45");
			// The wait places the tap after the throw, so this tap crashes the run and an
			// analytics SectionDeaths event is printed.
			Assert.Contains("SectionDeaths / section_2", run.Do("tap", "wait 0.5"));
			// Six stadiums of five sections: on the second loop, score 59 is the last section of the last stadium.
			var stadium = Find(run, "StadiumCustomizer");
			var session = run.Get(stadium, "sessionInfo");
			// AddScore is called directly, with no play. With 30 sections a loop, scores 0-29 are
			// the first loop and 30-59 the second, so 59 is the 30th section.
			while ((int)run.Get(session, "SessionScore") < 59)
				run.Call(session, "AddScore");
			Assert.True((bool)run.Call(stadium, "IsLastSectionOnStadium"));
		}

		[Fact]
		public void ARunEndSavesTheRecordAndTotalReportsThemAndShowsTheMenu()
		{
			// A record of 2 makes the score of 3 (one First and two Loops) a new best.
			using var run = Run(2);
			// With no rewarded ad ready no continue is offered, so the crash ends the run at once.
			run.Set(Find(run, "JalvoVio.Internal.Ads.TapdaqRewardAd"), "IsReady", false);
			run.Do(First.Prepend("click Start").Concat(Loop).Concat(Loop).ToArray());
			string end = run.WaitFor("MenuMusic", 8) + run.Do("screen");
			Assert.DoesNotContain("ContinueScene", end);
			Assert.Matches("Best: BEST: 3\\s+text LastScore: 3", end);
			Assert.Contains("Onboarding / FirstTimes / ScoredMin2", end);
			Assert.Contains("Onboarding / FirstTimeScore / 3", end);
			// Both leaderboards receive 3: the best, and the total, which starts at zero in this
			// fresh data folder.
			Assert.Equal(new[] { ("leaderboard_best", 3L), ("leaderboard_total", 3L) },
				(IReadOnlyList<(string, long)>)run.Get(run.Type("UnityEngine.SocialPlatforms.Local"), "ReportedScores"));
			// The first run is quit before a second one opens the same DataDir, so the record and
			// the total are read back from what was stored.
			run.Dispose();
			using var again = new GameRun(run.DataDir);
			Assert.Equal(3, (int)again.Call(Data(again), "GetRecordScore"));
			Assert.Equal(3, (int)again.Call(Data(again), "GetTotalScore"));
		}

		[Fact]
		public void ACrashOffersOneContinueARunWatchingGoesOnAndDecliningEndsTheRun()
		{
			using var run = Run();
			// With no tap after Start the player crashes within 5 s, and the continue screen
			// offers both buttons.
			Assert.Contains("buttons: Continue, NoThanks", run.Do("click Start", "wait 5", "screen"));
			// Continuing plays the rewarded ad and the run goes on, so First scores again.
			string on = run.Do(First.Prepend("click Continue").Append("screen").ToArray());
			Assert.Contains("Ad rewarded shown", on);
			Assert.Contains("text Score: 1", on);
			// Only one continue per run: the second crash goes to the menu with no continue
			// screen.
			Assert.DoesNotContain("ContinueScene", run.WaitFor("MenuMusic", 8));
			// A new run offers a continue again.
			Assert.Contains("buttons: Continue, NoThanks", run.Do("click Start", "wait 5", "screen"));
			// Declining goes to the menu, and with the default ad-free time no interstitial
			// follows.
			string menu = run.Do("click NoThanks", "wait 0.5", "screen");
			Assert.Contains("buttons: Start", menu);
			Assert.DoesNotContain("interstitial", menu);
		}

		[Fact]
		public void BackOrPauseStopsTheRunResumeGoesOnAbortShowsTheMenu()
		{
			using var run = Run();
			// back during a run opens the pause menu.
			run.Do("click Start", "wait 1", "back");
			float x = X(run);
			Assert.Contains("buttons: Resume, Abort", run.Do("wait 1", "screen"));
			// While paused timeScale is 0, and the player has not moved during the second of
			// waiting.
			Assert.Equal(0f, run.Get(run.Type("UnityEngine.Time"), "timeScale"));
			Assert.Equal(x, X(run));
			run.Do("click Resume", "wait 0.5");
			Assert.Equal(1f, run.Get(run.Type("UnityEngine.Time"), "timeScale"));
			// After Resume, half a second of play moves the player more than one unit.
			Assert.True(X(run) > x + 1);
			// The pause and resume commands leave the pause menu shown.
			Assert.Contains("buttons: Resume, Abort", run.Do("pause", "resume", "screen"));
			Assert.Contains("buttons: Start", run.Do("click Abort", "wait 0.5", "screen"));
		}

		/// <summary>
		/// Each row holds the seed that picks the tutorial, the expected version, how many distinct
		/// step texts of that version appear, and the comma-separated commands that play through
		/// it.
		/// </summary>
		[Theory]
		[InlineData(1, "V3", 3, "wait 1.1,click TutorialNext,screen,wait 1.1,click TutorialNext,screen,wait 1.1,click TutorialNext,wait 2.5,tap,wait 1.3,tap")]
		[InlineData(3, "V1", 3, "wait 3.3,screen,tap,click TutorialNext,wait 3.2,screen,tap,click TutorialNext,wait 2.6,tap,wait 1")]
		[InlineData(6, "V2", 2, "wait 3,screen,click TutorialNext,tap,wait 3,screen,click TutorialNext,tap")]
		// V1 without its dunk hint: the odd last step waits at the basket and its button ends the tutorial.
		[InlineData(3, "V1", 3, "wait 3.3,screen,tap,click TutorialNext,wait 3.2,screen,tap,click TutorialNext,wait 2.6,tap,wait 1", 2)]
		public void TheTutorialShowsItsStepsAndEnds(int seed, string version, int texts, string steps, int removedStep = -1)
		{
			using var run = new GameRun(seed: seed);
			// removedStep drops one step from the chosen tutorial's step list before Start.
			if (removedStep >= 0)
				((System.Collections.IList)run.Get(run.Get(run.Get(Find(run, "TutorialSelector"), "currentTutorial"), "tutorialItem"), "steps")).RemoveAt(removedStep);
			string shown = run.Do("click Start", "screen");
			// Right after Start the tutorial is not yet marked complete.
			Assert.False((bool)Prefs(run, "TrampolinesTutorialComplete"));
			shown += run.Do((steps + ",screen").Split(','));
			Assert.Equal(texts, Regex.Matches(shown, "TutorialText: " + version + ":.*").Select(m => m.Value).Distinct().Count());
			// The negative lookahead matches any TutorialText line of another version, so only the
			// chosen version may appear.
			Assert.DoesNotMatch("TutorialText: (?!" + version + ")", shown);
			Assert.DoesNotContain("Exception", shown);
			// Every version ends in a scored dunk.
			Assert.Contains("text Score: 1", shown);
			Assert.True((bool)Prefs(run, "TrampolinesTutorialComplete"));
			Assert.False((bool)run.Get(run.Type("Tutorial"), "IsTutorial"));
		}

		[Fact]
		public void ATutorialPickedButMissingFromTheListGivesNoTutorialAndRunsNone()
		{
			// A plain GameRun with no record set, so a tutorial would be due.
			using var run = new GameRun();
			var selector = Find(run, "TutorialSelector");
			((System.Collections.IList)run.Get(selector, "tutorials")).Clear();
			// Init runs again over the emptied list, so the tutorial it picks is missing from the
			// list; GetTutorial then gives null and Run leaves IsTutorial false.
			run.Call(selector, "Init", new object[] { null });
			Assert.Null(run.Call(selector, "GetTutorial"));
			run.Call(selector, "Run");
			Assert.False((bool)run.Get(run.Type("Tutorial"), "IsTutorial"));
		}

		[Fact]
		public void AnInterstitialShowsBetweenRunsAfterTheAdFreeTimeAndTheNextRunPlays()
		{
			using var run = Run();
			// An ad-free time of "0" makes the first run end already past it.
			run.Call(run.Type("UnityEngine.PlayerPrefs"), "SetString", "_adsFreeTime", "0");
			// The crash is followed by NoThanks, and the interstitial shows on the way to the
			// menu.
			Assert.Contains("Ad interstitial shown", run.Do("click Start", "wait 5", "click NoThanks", "wait 0.5"));
			// After the ad, Start begins a normal run that scores.
			Assert.Contains("text Score: 1", run.Do(First.Prepend("click Start").Append("screen").ToArray()));
		}

		[Fact]
		public void ATrampolineIsHitWhenTheFallEndsWithinItsSizeAndPerfectNearItsCentre()
		{
			Reset();
			// Falling from (0, 3.5) at (6, -15) lands at x 1.2 on a trampoline top at y 0.5.
			string Land(TrampolineSize size, float dx, float y = 0.5f)
			{
				var trampoline = With(new GameObject().AddComponent<TrampolineActionObject>(), "trampolineSize", size);
				// dx moves the trampoline away from the landing x of 1.2; a y of 3.6 puts its top
				// above the start height 3.5, which the fall never reaches.
				trampoline.transform.position = new Vector3(1.2f + dx, y, 0);
				Vector3 at = new Vector3(0, 3.5f, 0), velocity = new Vector3(6, -15, 0);
				// WillHitActionObject decides between hit and miss; IsPerfectJump is asked about
				// the landing point on the top.
				return !trampoline.WillHitActionObject(at, velocity) ? "miss" : trampoline.IsPerfectJump(trampoline.GetPositionOnTopOfActionObject(at, velocity)) ? "perfect" : "hit";
			}
			// Medium: 0.29 off the centre is perfect and 0.31 off is a hit, 0.99 off is a hit and
			// 1.01 off a miss, so the bounds lie near 0.3 and 1.
			Assert.Equal("perfect perfect hit hit miss miss", string.Join(" ", new[] { 0, 0.29f, -0.31f, 0.99f, -1.01f }.Select(dx => Land(TrampolineSize.Medium, dx)).Append(Land(TrampolineSize.Medium, 0, 3.6f))));
			// Small: perfect below 0.2 off the centre, 0.2 is a hit and 0.66 is a miss.
			Assert.Equal("perfect hit miss", string.Join(" ", new[] { 0.19f, 0.2f, 0.66f }.Select(dx => Land(TrampolineSize.Small, dx))));
			// Big: 0.44 off is perfect and 0.46 off is a hit, 1.49 off is a hit and 1.51 off a
			// miss.
			Assert.Equal("perfect hit hit miss", string.Join(" ", new[] { -0.44f, 0.46f, 1.49f, 1.51f }.Select(dx => Land(TrampolineSize.Big, dx))));
			var crossed = new GameObject().AddComponent<TrampolineActionObject>();
			crossed.transform.position = new Vector3(0, 0.5f, 0);
			// Crossing means the two points lie on either side of the top at y 0.5; both below or
			// both above is no crossing.
			Assert.True(crossed.HasCrossedYAxis(new Vector3(0, 0.4f, 0), new Vector3(0, 0.6f, 0)));
			Assert.False(crossed.HasCrossedYAxis(new Vector3(0, 0.4f, 0), new Vector3(0, 0.3f, 0)));
			Assert.False(crossed.HasCrossedYAxis(new Vector3(0, 0.6f, 0), new Vector3(0, 0.8f, 0)));
		}

		[Fact]
		public void ABasketIsHitWithinItsRimAndTheDunkQualityIsCentreLeftOrRight()
		{
			Reset();
			var basket = new GameObject().AddComponent<BasketActionObject>();
			// The rim is at height 3 and the centre at x 10.
			basket.transform.position = new Vector3(10, 3, 0);
			// The ball at (x, 4) falling at (3, -6) reaches the rim height half a unit further on.
			string Dunk(float x, float y = 4)
			{
				// Moving 3 right for every 6 down, a drop of 1 from y 4 takes it 0.5 to the right,
				// so it meets the rim height at x.
				Vector2 ball = new Vector2(x - 0.5f, y), fall = new Vector2(3, -6);
				bool hit = basket.WillHitActionObject(ball, fall);
				// A quality given where WillHitActionObject said no is marked with ?, and a throw
				// gives hit? or miss.
				try { return basket.GetDunkQuality(basket, ball, fall) + (hit ? "" : "?"); }
				catch (Exception) { return hit ? "hit?" : "miss"; }
			}
			// Up to 0.08 off the centre is Center; from 0.12 to 0.48 it is Left or Right; 0.52 off
			// misses, and a ball starting at y 2.9, under the rim, misses too.
			Assert.Equal("Center Center Left Right Left Right miss miss miss", string.Join(" ",
				new[] { 9.92f, 10.08f, 9.88f, 10.12f, 9.52f, 10.48f, 9.48f, 10.52f }.Select(x => Dunk(x)).Append(Dunk(10, 2.9f))));
		}

		[Fact]
		public void DifficultiesAtAScoreAreTheRangesHoldingItOrElseTheHardOnes()
		{
			var progression = With(new DifficultyProgression(), "progression", new List<DifficultyProgression.DifficultyProgressionStep> {
				new() { difficulty = SectionDifficulty.Easy_1, fromScore = 0, toScore = 10 },
				new() { difficulty = SectionDifficulty.Medium_2, fromScore = 10, toScore = 30 } });
			string At(int score) => string.Join(",", progression.GetAvailableDifficultiesAtScore(score));
			// Score 10 lies in both ranges and gets both difficulties, and 30 gets Medium_2, so
			// both bounds count as inside; 31 and -1 fall outside every range and get the three
			// hard difficulties.
			Assert.Equal("Easy_1|Easy_1,Medium_2|Medium_2|Hard_1,Hard_2,Hard_3|Hard_1,Hard_2,Hard_3", string.Join("|", At(0), At(10), At(30), At(31), At(-1)));
		}

		[Fact]
		public void SectionsFollowTheDifficultyOfTheScoreFromValidRemoteRangesAndSectionDifficulties()
		{
			using var run = Run();
			var selector = Find(run, "SectionSelector");
			// Draws 30 sections at one score, handing each back, and lists the distinct name
			// endings after the first 8 characters, sorted.
			string Sections(int score) => string.Join(",", Enumerable.Range(0, 30).Select(_ =>
			{
				var section = run.Call(selector, "GetNextSection", score);
				run.Call(selector, "ReturnSection", section);
				return run.Get(section, "SectionName").ToString().Substring(8);
			}).Distinct().OrderBy(n => n));
			void Init() => run.Call(selector, "Init", new object[] { null });
			// Defaults: 0 gives sections 1 and 2, 10 sits where two ranges meet and gives 1 to 4,
			// 30 gives 3 to 6, and a score past every range gives 5 and 6.
			Assert.Equal("1,2|1,2,3,4|3,4,5,6|5,6", string.Join("|", Sections(0), Sections(10), Sections(30), Sections(100001)));
			Remote(run, "ProgressionDifficultyRanges", "Medium_1-0-5;Hard_1-six-9");
			Init();
			// The bound "six" is no number and the whole value is ignored; keeping its valid
			// Medium_1 part would have given 3 and 4 at score 0.
			Assert.Equal("1,2", Sections(0));
			Remote(run, "ProgressionDifficultyRanges", "Medium_1-0-5;Hard_1-6-9");
			Init();
			// Valid ranges: 0 is Medium_1 (3 and 4), 6 is Hard_1 (5 and 6), and 10, past both
			// ranges, also gives 5 and 6.
			Assert.Equal("3,4|5,6|5,6", string.Join("|", Sections(0), Sections(6), Sections(10)));
			Remote(run, "SectionsDifficulty", "Medium_1:1,5;Bad:2;Hard_1:3,4,60");
			Init();
			// Named sections take the new difficulty and the others keep their default: 1 and 5
			// become Medium_1 and 3 and 4 become Hard_1 while 6 stays hard; Bad and section 60 add
			// nothing at these scores.
			Assert.Equal("1,5|3,4,6", Sections(0) + "|" + Sections(7));
		}

		[Fact]
		public void TricksComeFirstInUnlockOrderThenByWeightNeverTheSameTwiceInARow()
		{
			using var run = Run();
			var selector = Find(run, "TrickSelector");
			var dunks = Enumerable.Range(0, 60).Select(_ => run.Call(selector, "SetNewDunk").ToString()).ToList();
			// Before anything else is unlocked, the first three dunks come in unlock order.
			Assert.Equal("Windmill Star Twine", string.Join(" ", dunks.Take(3)));
			Assert.DoesNotContain(dunks.Zip(dunks.Skip(1)), pair => pair.First == pair.Second);
			// Windmill, the oldest, still turns up 1 to 10 times in the 57 later picks.
			Assert.InRange(dunks.Skip(3).Count(d => d == "Windmill"), 1, 10);
			run.Call(Data(run), "UnlockAllDunks");
			dunks = Enumerable.Range(0, 200).Select(_ => run.Call(selector, "SetNewDunk").ToString()).ToList();
			Assert.DoesNotContain(dunks.Zip(dunks.Skip(1)), pair => pair.First == pair.Second);
			// After UnlockAllDunks the five newly unlocked tricks come first, in any order.
			Assert.Equal("Backflip Frontflip Kick OneHander Tomahawk", string.Join(" ", dunks.Take(5).OrderBy(d => d)));
			// Over 200 picks each trick comes up 10 to 45 times.
			Assert.All(dunks.GroupBy(d => d), group => Assert.InRange(group.Count(), 10, 45));
			run.Set(run.Type("Tutorial"), "IsTutorial", true);
			// In the tutorial the current dunk is Windmill, whatever was picked before.
			Assert.Equal("Windmill", run.Call(selector, "GetCurrentDunk").ToString());
		}

		[Fact]
		public void TheWeightOfATrickFollowsItsUnlockOrderRange()
		{
			// A fixed seed makes the 1000 picks repeatable, so the count ranges below hold from
			// run to run.
			UnityEngine.Random.InitState(1);
			int[] Picks(int count, params (float weight, int ammount)[] ranges)
			{
				var list = ranges.Select(r => new TrickSelector.TrickRange { weight = r.weight, ammount = r.ammount }).ToList();
				var picks = new int[count];
				for (int i = 0; i < 1000; i++)
					picks[TrickSelector.GetNewTrickIndex(list, count)]++;
				return picks;
			}
			// With three tricks over ranges of weight 0.6 for 1 and 0.4 for 10, the newest (index
			// 2) gets 840 to 920 of 1000 picks and the oldest 40 to 80.
			var latest = Picks(3, (0.6f, 1), (0.4f, 10));
			Assert.InRange(latest[2], 840, 920);
			Assert.InRange(latest[0], 40, 80);
			// Orders past the ranges weigh as the last range.
			var beyond = Picks(4, (0.5f, 1), (1f, 1));
			Assert.InRange(beyond[3], 110, 180);
			Assert.All(beyond.Take(3), n => Assert.InRange(n, 240, 330));
		}

		[Fact]
		public void NoContinueIsOfferedInTheTutorialOrWithoutAReadyAdButToAVipAfterTheCooldown()
		{
			using var run = Run();
			var manager = Find(run, "ContinueManager");
			bool Offered() => (bool)run.Call(manager, "IsContinueAvailable");
			run.Set(run.Type("Tutorial"), "IsTutorial", true);
			// The tutorial alone blocks the offer.
			Assert.False(Offered());
			run.Set(run.Type("Tutorial"), "IsTutorial", false);
			run.Set(Find(run, "JalvoVio.Internal.Ads.TapdaqRewardAd"), "IsReady", false);
			// A rewarded ad that is not ready alone blocks it as well.
			Assert.False(Offered());
			// A VIP needs no ad: the free continue writes its time, and the next is offered 5 minutes later.
			run.Pay();
			// Pay makes the NoAds purchase succeed, which makes the account VIP.
			run.Do("click NoAds", "wait 0.5");
			Assert.True((bool)run.Get(run.Type("VIP"), "IsVIPAccount"));
			Assert.Contains("buttons: VIPContinue, NoThanks", run.Do("click Start", "wait 5", "screen"));
			string on = run.Do(First.Prepend("click VIPContinue").Append("screen").ToArray());
			Assert.DoesNotContain("Ad rewarded", on);
			Assert.Contains("text Score: 1", on);
			// The free continue stored the current time, within 10 seconds of the test's clock.
			Assert.InRange((DateTime.UtcNow - (DateTime)Prefs(run, "LastContinueCollectedTime")).TotalSeconds, 0, 10);
			run.Call(manager, "Restart");
			// Restart, right after that continue, falls within the cooldown.
			Assert.False(Offered());
			run.Set(run.Type("PlayerPrefsAdapter"), "LastContinueCollectedTime", DateTime.UtcNow.AddMinutes(-4.9));
			// 4.9 minutes ago is still inside the 5-minute cooldown, while 5.1 minutes ago is past
			// it.
			Assert.False(Offered());
			run.Set(run.Type("PlayerPrefsAdapter"), "LastContinueCollectedTime", DateTime.UtcNow.AddMinutes(-5.1));
			Assert.True(Offered());
		}

		/// <summary>
		/// "3;4" sets both bounds; a single value is not used, so the defaults 60 and 80 hold.
		/// </summary>
		[Theory]
		[InlineData("3;4", 3, 4)]
		[InlineData("3", 60, 80)]
		public void TopRecordBoundsComeFromTheRemoteValueOrDefaultAndRecordsAboveThemAreNotReported(string remote, int lower, int upper)
		{
			// A record of 0 makes the four points a new record.
			using var run = Run(0);
			Remote(run, "TopRecordValues", remote);
			var bounds = Activator.CreateInstance(run.Type("TopRecordBounds"));
			Assert.Equal((lower, upper), ((int)run.Get(bounds, "LowerBound"), (int)run.Get(bounds, "UpperBound")));
			var session = Activator.CreateInstance(run.Type("SessionInfo"));
			for (int i = 0; i < 4; i++)
				run.Call(session, "AddScore");
			run.Call(session, "RefreshTotalDistance");
			// A score of 4 is reported to both leaderboards under the default bounds but to only
			// one with bounds 3 and 4.
			Assert.Equal(upper > 4 ? 2 : 1, ((IReadOnlyList<(string, long)>)run.Get(run.Type("UnityEngine.SocialPlatforms.Local"), "ReportedScores")).Count);
			// The record is stored as 4 whatever the bounds.
			Assert.Equal(4, (int)run.Call(Data(run), "GetRecordScore"));
		}
	}
}
