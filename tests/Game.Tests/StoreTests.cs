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
		static string[] Next(int times) => Enumerable.Repeat("click Next", times).Append("wait 0.5").ToArray();
		static int Color(GameRun run, string mascot, string part) =>
			(int)run.Call(Data(run), "GetCharacterColorIndex", Mascot(run, mascot), Enum.Parse(run.Type("CharacterColors"), part));
		static void Coins(GameRun run, int coins) => run.Call(Data(run), "SetCoinsCount", coins);

		[Fact]
		public void StoreShowsTheMascotsAndTheChosenUnlockedOneIsUsedInTheNextRun()
		{
			using var run = new GameRun();
			Unlock(run, "Coyote");
			Assert.Contains("text Mascot: LION", run.Do("click Store", "wait 1", "screen"));
			string bull = run.Do(Next(1).Append("screen").ToArray());
			Assert.Contains("text Mascot: BULL", bull);
			Assert.Contains("buttons: Next, Previous, Buy, Choose, Back", bull);
			Assert.Contains("error: no active button", run.Do("click Body"));
			Assert.Contains("scenes: GameDirectorScene, GameScene, StoreScene", run.Do("click Choose", "wait 0.5", "screen"));
			run.Call(run.Type("UnityEngine.EngineHost"), "PressKey", Enum.Parse(run.Type("UnityEngine.KeyCode"), "RightArrow"));
			Assert.Contains("text Mascot: COYOTE", run.Do("wait 0.5", "screen"));
			Assert.Equal("Coyote", Prefs(run, "SelectedCharacter").ToString());
			Assert.Contains("scenes: GameDirectorScene, GameScene, MainScene", run.Do("click Choose", "wait 1", "screen"));
			var skinType = run.Type("PlayerCharacterSkin");
			var skin = run.Type("UnityEngine.Object").GetMethod("FindObjectOfType").MakeGenericMethod(skinType).Invoke(null, null);
			Assert.Equal("Coyote", run.Get(skin, "character").ToString());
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
				run.Do("click Store", "wait 1", "click Body", "click Body", "click Wear2");
				Assert.Equal((3, 2, 0), (Color(run, "Lion", "BodyColor"), Color(run, "Lion", "Wear1Color"), Color(run, "Lion", "Wear2Color")));
				Assert.Equal(bull, Color(run, "Bull", "BodyColor"));
			}
			using var again = new GameRun(dataDir: dir);
			Assert.Equal((3, 2, 0), (Color(again, "Lion", "BodyColor"), Color(again, "Lion", "Wear1Color"), Color(again, "Lion", "Wear2Color")));
		}

		[Fact]
		public void BuyingAMascotUnlocksItOnlyWhenBillingPays()
		{
			using var run = new GameRun();
			run.Do("click Store", "wait 1");
			run.Do(Next(1));
			string unpaid = run.Do("click Buy", "wait 1", "screen");
			Assert.Contains("Purchase com.telrenex.mascotdunks.wildcow", unpaid);
			Assert.DoesNotContain("text Loading", unpaid);
			Assert.False(Unlocked(run, "Bull"));
			run.Set(run.Get(run.Type("AndroidInAppPurchaseManager"), "Instance"), "PaymentResponder", (Func<string, bool>)(sku => true));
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
			Assert.Contains("text Mascot: ORANGE", run.Do(Next(7).Append("screen").ToArray()));
			string like = run.Do("click Like", "wait 1.5");
			Assert.Contains("fb://page/000000000000000", like);
			Assert.Contains("https://www.facebook.com/example-game-page", like);
			Assert.False(Unlocked(run, "Orange"));
			run.Do("pause", "resume");
			Assert.True(Unlocked(run, "Orange"));
			run.Do(Next(1));
			Assert.Contains("https://www.youtube.com/user/ExampleChannel", run.Do("click Youtube"));
			Assert.False(Unlocked(run, "Youtuber"));
			run.Do("pause", "resume");
			Assert.True(Unlocked(run, "Youtuber"));
			Assert.Contains("GardaRen", run.Do("screen"));
		}

		[Fact]
		public void DunkCountMascotShowsProgressAndIsClaimedWhenReached()
		{
			using var run = new GameRun();
			Unlock(run, Prizes);
			run.Set(run.Type("PlayerPrefsAdapter"), "DunksCountForCharactersUnlocking", 29);
			run.Do("click Store", "wait 1", "click ScrollToNew", "wait 1");
			string short1 = run.Do("screen");
			Assert.Contains("text Mascot: LORDOFGRAVITY", short1);
			Assert.Contains("text DunksCount: 29/30", short1);
			Assert.Contains("text DunksNeeded: SCORE 30", short1);
			Assert.DoesNotContain("ClaimDunks", short1);
			run.Set(run.Type("PlayerPrefsAdapter"), "DunksCountForCharactersUnlocking", 30);
			Assert.Contains("text DunksCount: 30/30", run.Do("back", "wait 1", "click Store", "wait 1", "click ScrollToNew", "wait 1", "screen"));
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
			Assert.Contains("text DrawCoins: 150/100", store);
			Assert.Contains("Draw", store);
			Assert.Contains("scenes: GameDirectorScene, GameScene, PrizeMachineScene", run.Do("click Draw", "wait 1", "screen"));
			Assert.Equal(50, run.Call(Data(run), "GetCoinsCount"));
			run.WaitFor("Sound UnlockMascot", 10);
			Assert.Contains("scenes: GameDirectorScene, GameScene, StoreScene", run.Do("wait 0.5", "screen"));
			var won = Prizes.Single(p => Unlocked(run, p));
			Assert.Equal(won, Prefs(run, "SelectedCharacter").ToString());
			Assert.Contains("text Mascot: " + won.ToUpperInvariant(), run.Do("screen"));
			Assert.Contains("text DrawCoins: 50/200", run.Do("screen"));
		}
		static string Names(object list) => string.Join(";", ((IEnumerable)list).Cast<object>());
		static int Price(GameRun run) => (int)run.Call(Activator.CreateInstance(run.Type("NextDrawInfo")), "GetCurrentMascotPrice");

		[Fact]
		public void StoreOrderHidesDunkMascotsUntilThePrizePoolIsUnlockedAndTheMachineOnlyDrawsLockedPrizes()
		{
			using (var run = new GameRun())
			{
				var db = Db(run, "CharactersInfoDB");
				Assert.Equal("Lion;Bull;Coyote;Puppy;Buck;Bison;Horse;Orange;Youtuber", Names(run.Call(db, "GetCharactersOrderInStore")));
				Assert.Equal(string.Join(";", Prizes), Names(run.Call(db, "GetCharacterAvailableInPrizeMachine")));
				Unlock(run, Prizes.SkipLast(1).ToArray());
				Assert.DoesNotContain("LordOfGravity", Names(run.Call(db, "GetCharactersOrderInStore")));
				Coins(run, 600);
				run.Do("click Store", "wait 1", "click Draw");
				run.WaitFor("Sound UnlockMascot", 10);
				Assert.True(Unlocked(run, "Horse"));
				Assert.EndsWith("Youtuber;LordOfGravity", Names(run.Call(db, "GetCharactersOrderInStore")));
			}
			// A remote order (unknown names skipped) replaces the built-in one.
			string dir = Directory.CreateTempSubdirectory("game-test").FullName;
			File.WriteAllText(Path.Combine(dir, "gtm_container.json"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gtm_container.json"))
				.Replace("Lion;Bull;Coyote;Puppy;Buck;Bison;Horse;Orange;Youtuber;LordOfGravity", "Horse;Lion;Nope;Orange;Bull;"));
			using var remote = new GameRun(dataDir: dir);
			Assert.Equal("Horse;Lion;Orange;Bull", Names(remote.Call(Db(remote, "CharactersInfoDB"), "GetCharactersOrderInStore")));
			Assert.Equal("Horse;Bull", Names(remote.Call(Db(remote, "CharactersInfoDB"), "GetCharacterAvailableInPrizeMachine")));
		}

		[Fact]
		public void DrawPriceFollowsTheUnlockedCountAndIsHalvedForVip()
		{
			string dir = Directory.CreateTempSubdirectory("game-test").FullName;
			File.WriteAllText(Path.Combine(dir, "gtm_container.json"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gtm_container.json"))
				.Replace("100;200;300;400;500;600", "50;70;90"));
			using var run = new GameRun(dataDir: dir);
			Assert.Equal(50, Price(run));
			Unlock(run, "Bull", "Orange");
			Assert.Equal(90, Price(run));
			Unlock(run, "Coyote", "Puppy", "Grizzly");
			Assert.Equal(90, Price(run));
			run.Set(run.Get(run.Type("AndroidInAppPurchaseManager"), "Instance"), "PaymentResponder", (Func<string, bool>)(sku => true));
			run.Call(run.Call(run.Type("IAPManager"), "GetInstance"), "BuyProduct", Enum.Parse(run.Type("IAPs"), "NoAds"));
			run.Do("wait 0.5");
			Assert.Equal(45, Price(run));
			Assert.Contains("text DrawCoins: 0/45", run.Do("click Store", "wait 1", "screen"));
		}

		[Fact]
		public void DunkMascotsAreOfferedOnlyOnceThePrizePoolIsUnlockedAndLikeMascotsNeverBlockAllUnlocked()
		{
			using var run = new GameRun();
			var db = Db(run, "CharactersInfoDB");
			Assert.Equal((30, 0), ((int)run.Call(db, "GetCharacterPriceInDunksFor", Mascot(run, "LordOfGravity")), (int)run.Call(db, "GetCharacterPriceInDunksFor", Mascot(run, "Bull"))));
			Assert.False((bool)run.Call(db, "IsCharacterAvailable", Mascot(run, "LordOfGravity")));
			Assert.DoesNotContain("ScrollToNew", run.Do("click Store", "wait 1", "screen"));
			Unlock(run, Prizes);
			Assert.True((bool)run.Call(db, "IsCharacterAvailable", Mascot(run, "LordOfGravity")));
			Assert.False((bool)run.Call(db, "AreAllCharactersUnlocked"));
			string offer = run.Do("click Back", "wait 1", "click Store", "wait 1", "screen");
			Assert.Contains("ScrollToNew", offer);
			Assert.DoesNotContain("Draw", offer);
			Unlock(run, "LordOfGravity");
			Assert.True((bool)run.Call(db, "AreAllCharactersUnlocked"));
			Assert.False(Unlocked(run, "Orange") || Unlocked(run, "Youtuber"));
		}

		[Fact]
		public void ColourIndexWrapsAtItsPaletteAndAnUnsetIndexFallsBackToTheDefault()
		{
			using var run = new GameRun();
			Unlock(run, "Youtuber");
			run.Set(run.Type("PlayerPrefsAdapter"), "SelectedCharacter", Mascot(run, "Youtuber"));
			run.Call(Data(run), "SetCharacterColorIndex", Mascot(run, "Youtuber"), Enum.Parse(run.Type("CharacterColors"), "Wear2Color"), 9);
			Assert.Equal((-1, -1, 9), (Color(run, "Youtuber", "BodyColor"), Color(run, "Youtuber", "Wear1Color"), Color(run, "Youtuber", "Wear2Color")));
			run.Do("click Store", "wait 1");
			Assert.Equal((2, 3, 0), (Color(run, "Youtuber", "BodyColor"), Color(run, "Youtuber", "Wear1Color"), Color(run, "Youtuber", "Wear2Color")));
			run.Do("click Body", "click Wear1");
			// Human skin tones: 3 colours; wear: 4.
			Assert.Equal((0, 0), (Color(run, "Youtuber", "BodyColor"), Color(run, "Youtuber", "Wear1Color")));
		}
		[Fact]
		public void ProbeH9()
		{
			using var run = new GameRun();
			run.Call(Data(run), "SetRecordScore", 5);
			Unlock(run, Prizes);
			var player = run.Type("UnityEngine.Object").GetMethod("FindObjectOfType").MakeGenericMethod(run.Type("PlayerController")).Invoke(null, null);
			var sm = run.Get(player, "stateManager");
			var aoc = run.Get(player, "actionObjectsController");
			var mm = run.Get(player, "moveManager");
			var log = new System.Text.StringBuilder();
			log.Append(run.Do("click Start"));
			string last = "";
			for (int i = 0; i < 900; i++)
			{
				string st = run.Call(sm, "GetCurrentState").ToString();
				if (st != last) { log.AppendLine("STATE " + i + " " + st); last = st; if (st == "DunkStart") log.Append(run.Do("tap")); }
				if (st == "JumpUp" || st == "JumpLoop")
				{
					var tr = run.Call(aoc, "GetTrampoline");
					var pos = run.Get(run.Get(player, "transform"), "position");
					var v = run.Call(mm, "GetFallVelocity");
					var v3 = Activator.CreateInstance(run.Type("UnityEngine.Vector3"), run.Get(v, "x"), run.Get(v, "y"), 0f);
					if ((bool)run.Call(tr, "WillHitActionObject", pos, v3)) log.Append("TAP ").Append(run.Do("tap"));
				}
				log.Append(run.Do("wait 0.0167"));
			}
			log.AppendLine("DUNKS " + Prefs(run, "DunksCountForCharactersUnlocking"));
			System.IO.File.WriteAllText("/tmp/h9probe.txt", log.ToString());
		}
	}
}
