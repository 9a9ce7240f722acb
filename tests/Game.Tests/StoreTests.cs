/*
 * Plays the store and its related screens through GameRun: browsing and choosing mascots, cycling
 * colours, paying for a mascot, unlocking by visiting pages, the dunk-count mascot, the prize
 * machine and its price, and the store order from the remote container. Small helpers wrap
 * reflection on PlayerData, PlayerPrefsAdapter and the info database, so each test reads as clicks
 * and asserts. Dunk is the one helper that plays a run: it steps the game frame by frame and asks
 * the game's own hit prediction whether a tap now would land, until a dunk finishes.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	// Jobs 10-15: store, colours, buying a mascot, like / YouTube, dunk-count unlock, prize machine.
	public class StoreTests
	{
		/// <summary>
		/// These are the six prize-machine mascots in database order. Unlocking all of them opens
		/// the dunk-count mascot.
		/// </summary>
		static readonly string[] Prizes = { "Bull", "Coyote", "Puppy", "Buck", "Bison", "Horse" };

		static object Data(GameRun run) => run.Get(run.Type("PlayerData"), "Instance");
		static object Mascot(GameRun run, string name) => Enum.Parse(run.Type("CharacterType"), name);
		static bool Unlocked(GameRun run, string name) => (bool)run.Call(Data(run), "IsCharacterUnlocked", Mascot(run, name));
		static void Unlock(GameRun run, params string[] names)
		{
			var unlock = run.Type("PlayerData").GetMethod("Unlock", new[] { run.Type("CharacterType") });
			foreach (var name in names) unlock.Invoke(Data(run), new[] { Mascot(run, name) });
		}
		static object Prefs(GameRun run, string name) => run.Get(run.Type("PlayerPrefsAdapter"), name);
		static object Db(GameRun run, string type) => run.Get(run.Type(type), "Instance");
		/// <summary>
		/// Clicks Next the given number of times, then waits for the store to settle.
		/// </summary>
		static string[] Next(int times) => Enumerable.Repeat("click Next", times).Append("wait 0.5").ToArray();
		static int Color(GameRun run, string mascot, string part) =>
			(int)run.Call(Data(run), "GetCharacterColorIndex", Mascot(run, mascot), Enum.Parse(run.Type("CharacterColors"), part));
		static void Coins(GameRun run, int coins) => run.Call(Data(run), "SetCoinsCount", coins);
		static object Find(GameRun run, string type) =>
			run.Type("UnityEngine.Object").GetMethod("FindObjectOfType").MakeGenericMethod(run.Type(type)).Invoke(null, null);
		static string Names(object list) => string.Join(";", ((IEnumerable)list).Cast<object>());
		/// <summary>
		/// Reads the price that the next prize-machine draw would cost.
		/// </summary>
		static int Price(GameRun run) => (int)run.Call(Activator.CreateInstance(run.Type("NextDrawInfo")), "GetCurrentMascotPrice");
		/// <summary>
		/// Copies x and y into a new Vector3 with z set to 0.
		/// </summary>
		static object V3(GameRun run, object v) => Activator.CreateInstance(run.Type("UnityEngine.Vector3"), run.Get(v, "x"), run.Get(v, "y"), 0f);

		// Plays on until the next dunk: taps when the trampoline or basket ahead will be hit.
		static void Dunk(GameRun run)
		{
			var player = Find(run, "PlayerController");
			object states = run.Get(player, "stateManager"), objects = run.Get(player, "actionObjectsController"), move = run.Get(player, "moveManager");
			// 1200 steps of about 1/60 s give roughly 20 s of play before giving up.
			for (int i = 0; i < 1200; i++)
			{
				string state = run.Call(states, "GetCurrentState").ToString();
				if (state == "DunkFinish") { run.Do("wait 1"); return; }
				bool air = state == "JumpUp" || state == "JumpLoop";
				// In the air the target is the trampoline, judged from the player's position. At
				// DunkStart the target is the basket, judged from the ball bone. Both positions
				// and the fall velocity are flattened to z = 0.
				bool hit = (air || state == "DunkStart") && (bool)run.Call(run.Call(objects, air ? "GetTrampoline" : "GetBasket"), "WillHitActionObject",
					V3(run, air ? run.Get(run.Get(player, "transform"), "position") : run.Call(run.Get(player, "animationController"), "GetBallBonePosition")),
					V3(run, run.Call(move, "GetFallVelocity")));
				// Taps only when the game predicts a hit; otherwise one frame passes.
				run.Do(hit ? "tap" : "wait 0.0167");
			}
			throw new Exception("no dunk");
		}

		[Fact]
		public void StoreShowsTheMascotsAndTheChosenUnlockedOneIsUsedInTheNextRun()
		{
			using var run = new GameRun();
			Unlock(run, "Coyote");
			// Lion is selected at first. Coyote is unlocked beforehand so that browsing can land
			// on an unlocked mascot.
			Assert.Contains("text Mascot: LION", run.Do("click Store", "wait 1", "screen"));
			string bull = run.Do(Next(1).Append("screen").ToArray());
			Assert.Contains("text Mascot: BULL", bull);
			Assert.Contains("buttons: Next, Previous, Buy, Choose, Back", bull);
			// Browsing onto the locked Bull leaves the selection on Lion. Bull's colour buttons
			// are absent, so Body has nothing to click.
			Assert.Equal("Lion", Prefs(run, "SelectedCharacter").ToString());
			Assert.Contains("error: no active button", run.Do("click Body"));
			// Choose on a locked mascot stays in the store.
			Assert.Contains("scenes: GameDirectorScene, GameScene, StoreScene", run.Do("click Choose", "wait 0.5", "screen"));
			// The right arrow moves on like Next, and landing on the unlocked Coyote selects it at
			// once.
			run.Call(run.Type("UnityEngine.EngineHost"), "PressKey", Enum.Parse(run.Type("UnityEngine.KeyCode"), "RightArrow"));
			Assert.Contains("text Mascot: COYOTE", run.Do("wait 0.5", "screen"));
			Assert.Equal("Coyote", Prefs(run, "SelectedCharacter").ToString());
			Assert.Contains("scenes: GameDirectorScene, GameScene, MainScene", run.Do("click Choose", "wait 1", "screen"));
			Assert.Equal("Coyote", run.Get(Find(run, "PlayerCharacterSkin"), "character").ToString());
		}

		[Fact]
		public void ColourButtonsCycleTheSelectedMascotsColoursAndSaveThem()
		{
			string dir;
			using (var run = new GameRun())
			{
				dir = run.DataDir;
				int bull = Color(run, "Bull", "BodyColor");
				Assert.Equal((1, 2, 3), (Color(run, "Lion", "BodyColor"), Color(run, "Lion", "Wear1Color"), Color(run, "Lion", "Wear2Color")));
				// Body goes 1 → 2 → 3 and Wear2 goes 3 → 0, so Wear2 wraps after index 3.
				run.Do("click Store", "wait 1", "click Body", "click Body", "click Wear2");
				Assert.Equal((3, 2, 0), (Color(run, "Lion", "BodyColor"), Color(run, "Lion", "Wear1Color"), Color(run, "Lion", "Wear2Color")));
				// Only the shown mascot's colours change.
				Assert.Equal(bull, Color(run, "Bull", "BodyColor"));
			}
			// The new launch reads the same indices from the saved data.
			using var again = new GameRun(dataDir: dir);
			Assert.Equal((3, 2, 0), (Color(again, "Lion", "BodyColor"), Color(again, "Lion", "Wear1Color"), Color(again, "Lion", "Wear2Color")));
		}

		[Fact]
		public void BuyingAMascotUnlocksItOnlyWhenBillingPays()
		{
			using var run = new GameRun();
			run.Do("click Store", "wait 1");
			run.Do(Next(1));
			// Without payment, the billing request is logged with the product id, the loading text
			// doesn't stay on screen, and Bull stays locked.
			string unpaid = run.Do("click Buy", "wait 1", "screen");
			Assert.Contains("Purchase com.telrenex.mascotdunks.wildcow", unpaid);
			Assert.DoesNotContain("text Loading", unpaid);
			Assert.False(Unlocked(run, "Bull"));
			// From here on billing pays, so the same Buy unlocks and selects Bull and shows the
			// colour buttons.
			run.Pay();
			string paid = run.Do("click Buy", "wait 1", "screen");
			Assert.True(Unlocked(run, "Bull"));
			Assert.Contains("buttons: Next, Previous, Body, Wear1, Wear2, Choose, Back", paid);
			Assert.DoesNotContain("text Loading", paid);
			Assert.Equal("Bull", Prefs(run, "SelectedCharacter").ToString());
		}

		[Fact]
		public void LikeAndYoutubeOpenTheirPagesAndUnlockOnReturnToTheApp()
		{
			using var run = new GameRun();
			run.Do("click Store", "wait 1");
			// Seven Next clicks from Lion reach Orange, index 7 in the default order.
			Assert.Contains("text Mascot: ORANGE", run.Do(Next(7).Append("screen").ToArray()));
			string like = run.Do("pause", "resume", "click Like", "wait 1.5");
			Assert.Contains("fb://page/000000000000000", like);
			Assert.Contains("https://www.facebook.com/example-game-page", like);
			// Leaving the app isn't enough; the mascot unlocks only when the game resumes.
			run.Do("pause");
			Assert.False(Unlocked(run, "Orange"));
			run.Do("resume");
			Assert.True(Unlocked(run, "Orange"));
			// Youtuber comes after Orange.
			run.Do(Next(1));
			Assert.Contains("https://www.youtube.com/user/ExampleChannel", run.Do("click Youtube"));
			run.Do("pause");
			Assert.False(Unlocked(run, "Youtuber"));
			run.Do("resume");
			Assert.True(Unlocked(run, "Youtuber"));
			Assert.Contains("GardaRen", run.Do("screen"));
		}

		[Fact]
		public void DunkCountMascotShowsProgressAndIsClaimedWhenReached()
		{
			using var run = new GameRun();
			Unlock(run, Prizes);
			// One dunk short of the 30 that the database asks for.
			run.Set(run.Type("PlayerPrefsAdapter"), "DunksCountForCharactersUnlocking", 29);
			// ScrollToNew jumps to the dunk-count mascot, which shows once every prize is
			// unlocked.
			run.Do("click Store", "wait 1", "click ScrollToNew", "wait 1");
			string short1 = run.Do("screen");
			Assert.Contains("text Mascot: LORDOFGRAVITY", short1);
			Assert.Contains("text DunksCount: 29/30", short1);
			Assert.Contains("text DunksNeeded: SCORE 30", short1);
			Assert.DoesNotContain("ClaimDunks", short1);
			// Coming from the locked YouTube mascot, its panel goes.
			Assert.DoesNotMatch("buttons: .*Youtube", run.Do("click Previous", "wait 0.5", "click Next", "wait 0.5", "screen"));
			run.Set(run.Type("PlayerPrefsAdapter"), "DunksCountForCharactersUnlocking", 30);
			// The store is reopened to show the new count.
			Assert.Contains("text DunksCount: 30/30", run.Do("back", "wait 1", "click Store", "wait 1", "click ScrollToNew", "wait 1", "screen"));
			// After the claim there is no mascot left to offer, so the all-unlocked text shows.
			Assert.Contains("text AllUnlocked: NEW MASCOTS SOON", run.Do("click ClaimDunks", "wait 0.5", "screen"));
			Assert.True(Unlocked(run, "LordOfGravity"));
			Assert.Equal("LordOfGravity", Prefs(run, "SelectedCharacter").ToString());
		}

		[Fact]
		public void PrizeMachineTakesThePriceAndUnlocksAndSelectsALockedPrize()
		{
			using var run = new GameRun();
			Coins(run, 150);
			string store = run.Do("click Store", "wait 1", "screen");
			// The first draw costs 100, shown against the 150 coins.
			Assert.Contains("text DrawCoins: 150/100", store);
			Assert.Contains(", Draw, ", store);
			Assert.Contains("scenes: GameDirectorScene, GameScene, PrizeMachineScene", run.Do("click Draw", "wait 1", "screen"));
			// 150 − 100 leaves 50 coins.
			Assert.Equal(50, run.Call(Data(run), "GetCoinsCount"));
			run.WaitFor("Sound UnlockMascot", 10);
			Assert.Contains("scenes: GameDirectorScene, GameScene, StoreScene", run.Do("wait 0.5", "screen"));
			// Exactly one prize is unlocked, since all of them started locked.
			var won = Prizes.Single(p => Unlocked(run, p));
			Assert.Equal(won, Prefs(run, "SelectedCharacter").ToString());
			string store2 = run.Do("screen");
			Assert.Contains("text Mascot: " + won.ToUpperInvariant(), store2);
			// With one prize won, the next draw costs 200, the second price in the list.
			Assert.Contains("text DrawCoins: 50/200", store2);
		}

		[Fact]
		public void StoreOrderHidesDunkMascotsUntilThePrizePoolIsUnlockedAndARemoteOrderReplacesIt()
		{
			using (var run = new GameRun())
			{
				var db = Db(run, "CharactersInfoDB");
				// This is the default order; LordOfGravity is missing while prizes are still
				// locked.
				Assert.Equal("Lion;Bull;Coyote;Puppy;Buck;Bison;Horse;Orange;Youtuber", Names(run.Call(db, "GetCharactersOrderInStore")));
				Assert.Equal(string.Join(";", Prizes), Names(run.Call(db, "GetCharacterAvailableInPrizeMachine")));
				// Five of the six prizes still keep it hidden.
				Unlock(run, Prizes.SkipLast(1).ToArray());
				Assert.DoesNotContain("LordOfGravity", Names(run.Call(db, "GetCharactersOrderInStore")));
				Unlock(run, Prizes.Last());
				// Once the sixth is unlocked, it is appended at the end.
				Assert.EndsWith("Youtuber;LordOfGravity", Names(run.Call(db, "GetCharactersOrderInStore")));
			}
			// A remote order (unknown names skipped) replaces the built-in one.
			string dir = Directory.CreateTempSubdirectory("game-test").FullName;
			// Replaces the shipped order string. "Nope" and the empty entry after the last ';' are
			// skipped.
			File.WriteAllText(Path.Combine(dir, "gtm_container.json"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gtm_container.json"))
				.Replace("Lion;Bull;Coyote;Puppy;Buck;Bison;Horse;Orange;Youtuber;LordOfGravity", "Horse;Lion;Nope;Orange;Bull;"));
			using var remote = new GameRun(dataDir: dir);
			Assert.Equal("Horse;Lion;Orange;Bull", Names(remote.Call(Db(remote, "CharactersInfoDB"), "GetCharactersOrderInStore")));
			// The prize machine keeps only the prize mascots of the remote order, in that order.
			Assert.Equal("Horse;Bull", Names(remote.Call(Db(remote, "CharactersInfoDB"), "GetCharacterAvailableInPrizeMachine")));
		}

		[Fact]
		public void DrawPriceFollowsTheUnlockedCount()
		{
			string dir = Directory.CreateTempSubdirectory("game-test").FullName;
			// The prices become 50, 70 and 90.
			File.WriteAllText(Path.Combine(dir, "gtm_container.json"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gtm_container.json"))
				.Replace("100;200;300;400;500;600", "50;70;90"));
			using var run = new GameRun(dataDir: dir);
			Assert.Equal(50, Price(run));
			// Two unlocks move the price from the first entry to the second, and three more move
			// it to the third.
			Unlock(run, "Bull", "Grizzly");
			Assert.Equal(70, Price(run));
			Unlock(run, "Orange", "Coyote", "Puppy");
			Assert.Equal(90, Price(run));
		}

		[Fact]
		public void DunksCountTowardsTheDunkMascotOnlyWhileThePrizePoolIsUnlockedAndItIsLocked()
		{
			using var run = new GameRun();
			run.Call(Data(run), "SetRecordScore", 5); // past the tutorial
			var db = Db(run, "CharactersInfoDB");
			// LordOfGravity costs 30 dunks, while Bull, a prize mascot, has no dunk price.
			Assert.Equal((30, 0), ((int)run.Call(db, "GetCharacterPriceInDunksFor", Mascot(run, "LordOfGravity")), (int)run.Call(db, "GetCharacterPriceInDunksFor", Mascot(run, "Bull"))));
			run.Do("click Start");
			Dunk(run);
			// With the prizes locked, the dunk isn't counted.
			Assert.Equal(0, Prefs(run, "DunksCountForCharactersUnlocking"));
			Unlock(run, Prizes);
			Dunk(run);
			Assert.Equal(1, Prefs(run, "DunksCountForCharactersUnlocking"));
			// Once it is unlocked all are (the like and YouTube mascots aside): counting stops.
			Unlock(run, "LordOfGravity");
			Dunk(run);
			Assert.Equal(1, Prefs(run, "DunksCountForCharactersUnlocking"));
		}

		[Fact]
		public void ColourIndexWrapsAtItsPaletteAndAnUnsetIndexFallsBackToTheDefault()
		{
			using var run = new GameRun();
			Unlock(run, "Youtuber");
			// Youtuber is made the selected mascot so that the store opens on it.
			run.Set(run.Type("PlayerPrefsAdapter"), "SelectedCharacter", Mascot(run, "Youtuber"));
			run.Call(Data(run), "SetCharacterColorIndex", Mascot(run, "Youtuber"), Enum.Parse(run.Type("CharacterColors"), "Wear2Color"), 9);
			// Body and Wear1 are unset (-1), and Wear2 is set to 9, past the end of its palette.
			Assert.Equal((-1, -1, 9), (Color(run, "Youtuber", "BodyColor"), Color(run, "Youtuber", "Wear1Color"), Color(run, "Youtuber", "Wear2Color")));
			run.Do("click Store", "wait 1");
			// Opening the store fills the unset indices with the defaults 2 and 3 and brings the
			// out-of-range 9 back to 0.
			Assert.Equal((2, 3, 0), (Color(run, "Youtuber", "BodyColor"), Color(run, "Youtuber", "Wear1Color"), Color(run, "Youtuber", "Wear2Color")));
			// One click each: Body goes 2 → 0 and Wear1 goes 3 → 0.
			run.Do("click Body", "click Wear1");
			// Human skin tones: 3 colours; wear: 4.
			Assert.Equal((0, 0), (Color(run, "Youtuber", "BodyColor"), Color(run, "Youtuber", "Wear1Color")));
		}
	}
}
