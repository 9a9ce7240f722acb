/*
 * Drives the game through GameRun to check its online services against a local HTTP server: saving
 * and loading player data, uploading analytics packs, loading cross-promo lists and images,
 * choosing an A/B experiment from the remote container, and fetching and decoding eCPM values.
 * Start writes a container whose service URLs point at a Server, so requests to those URLs land in
 * that server's log, where Seen finds them. Skip and Until move game time forward, Skip in one
 * jump and Until in 0.1 s steps until a condition holds. The other helpers reach game types by
 * name through reflection, because the tests only know them through run.Type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Game.Tests
{
	// Jobs 20-24: save and load, analytics, cross-promo, remote config and A/B test, eCPM; then the rules they rest on.
	public class ServicesTests
	{
		// A local server on a free port of 127.0.0.1: answer(path) gives status and body; requests are kept as "METHOD path body".
		sealed class Server : IDisposable
		{
			readonly HttpListener listener = new HttpListener();
			readonly List<string> requests = new List<string>();
			public readonly string Url;

			public Server(Func<string, (int, string)> answer)
			{
				// Port 0 makes the OS pick a free port. The probe is stopped right away so that
				// HttpListener can bind that same port.
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
				probe.Stop();
				listener.Prefixes.Add(Url);
				listener.Start();
				// Serves requests one at a time on a pool thread until Dispose closes the
				// listener.
				Task.Run(async () =>
				{
					while (true)
					{
						HttpListenerContext context;
						// Closing the listener makes GetContextAsync throw, and that ends the
						// loop.
						try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
						string path = context.Request.Url.AbsolutePath;
						// The request is logged before answer runs. The lock is needed because
						// Seen reads the list from the test thread while this loop writes to it.
						lock (requests) requests.Add(context.Request.HttpMethod + " " + path + " " + new StreamReader(context.Request.InputStream).ReadToEnd());
						var (status, body) = answer(path);
						context.Response.StatusCode = status;
						context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
						context.Response.Close();
					}
				});
			}

			/// <summary>
			/// Returns a copy of the logged requests that contain part, in arrival order. For
			/// example, "PUT /analytics" matches only the uploads.
			/// </summary>
			public string[] Seen(string part) { lock (requests) return requests.Where(r => r.Contains(part)).ToArray(); }

			public void Dispose() => listener.Close();
		}

		/// <summary>
		/// Each call gives a new empty folder, so tests never share saves or prefs.
		/// </summary>
		static string NewDir() => Directory.CreateTempSubdirectory("game-test").FullName;

		// Writes the shipped container, its URLs pointing at the server and with the changes (a JSON object), into dir; starts there.
		static GameRun Start(string dir, Server server, string changes = "{}", bool realTime = true)
		{
			Directory.CreateDirectory(dir);
			var container = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gtm_container.json"))).AsObject();
			// With no server the URLs stay as shipped; otherwise the four service URLs are pointed
			// at it.
			string urls = server == null ? "{}" : $$"""{"CrossPromoLink": "{{server.Url}}promo/", "CountryURL": "{{server.Url}}country.json", "BaseEcpmURL": "{{server.Url}}ecpm/", "MicroAnalyticsURL": "{{server.Url}}analytics"}""";
			// The URLs go in first and the test's changes second, so a change can override a URL.
			// DeepClone is needed because a JsonNode can belong to only one parent.
			foreach (string json in new[] { urls, changes })
				foreach (var pair in JsonNode.Parse(json).AsObject())
					container[pair.Key] = pair.Value?.DeepClone();
			File.WriteAllText(Path.Combine(dir, "gtm_container.json"), container.ToJsonString());
			return new GameRun(dir, realTime: realTime);
		}

		// Runs game time as fast as it goes (timers), then goes back to the wall clock.
		static void Skip(GameRun run, float seconds)
		{
			// With RealTime off, the wait runs the timers through the whole span without waiting
			// on the wall clock; the 61 s country retry below relies on this.
			run.Set(run.Host, "RealTime", false);
			run.Do("wait " + seconds);
			run.Set(run.Host, "RealTime", true);
		}

		static void Until(GameRun run, Func<bool> done, float seconds = 10)
		{
			// Polls in 0.1 s game waits. The limit counts those waits, so the default of 10 s
			// allows 100 tries before the assert fails.
			for (float t = 0; !done(); t += 0.1f)
			{
				Assert.True(t < seconds, "timed out");
				run.Do("wait 0.1");
			}
		}

		/// <summary>
		/// Calls the generic FindObjectOfType&lt;T&gt;() with a game type that is known only at run
		/// time.
		/// </summary>
		static object Find(GameRun run, string type) =>
			run.Type("UnityEngine.Object").GetMethod("FindObjectOfType", Type.EmptyTypes).MakeGenericMethod(run.Type(type)).Invoke(null, null);

		static object Instance(GameRun run, string type) => run.Get(run.Type(type), "Instance");

		/// <summary>
		/// A missing key reads as the empty string.
		/// </summary>
		static string Pref(GameRun run, string key) => (string)run.Call(run.Type("UnityEngine.PlayerPrefs"), "GetString", key, "");

		/// <summary>
		/// Logs one event with no extra parameters. Only the label differs between calls, so the
		/// tests can tell packs apart by it.
		/// </summary>
		static void LogEvent(GameRun run, string label) => run.Type("SelbeDor.MicroAnalytics.MicroAnalytics")
			.GetMethod("LogEvent", new[] { typeof(string), typeof(string), typeof(string), typeof(Dictionary<string, object>) })
			.Invoke(null, new object[] { "Test", "Pack", label, null });

		// A field as the eCPM server sends it: the text with its pepper, Vigenere-encoded with salt + pass, URL-safe Base64.
		static string EcpmJson(string field, string textWithPepper, string salt, string pepper, string pass) =>
			new JsonObject { ["salt"] = salt, ["pepper"] = pepper,
				[field] = VigenereCipher.Encode(textWithPepper, salt + pass).Replace('/', '_').Replace('+', '-') }.ToJsonString();

		/// <summary>
		/// Three launches share one data folder. The first saves progress, the second reads it
		/// back, and the third finds the saved game data cut short.
		/// </summary>
		[Fact]
		public void ProgressComesBackInANewLaunchAndADamagedSaveStartsAfresh()
		{
			string dir;
			object bull;
			using (var run = new GameRun())
			{
				dir = run.DataDir;
				object data = Instance(run, "PlayerData");
				run.Call(data, "SetCoinsCount", 120);
				run.Call(data, "SetRecordScore", 7);
				bull = Enum.Parse(run.Type("CharacterType"), "Bull");
				data.GetType().GetMethod("Unlock", new[] { bull.GetType() }).Invoke(data, new[] { bull });
				run.Call(data, "SetCharacterColorIndex", bull, Enum.Parse(run.Type("CharacterColors"), "Wear1Color"), 3);
				// These clicks go through Claim and the SFX toggle. The next launch expects the
				// Tomahawk dunk to be unlocked and SFX to be off.
				run.Do("wait 1", "click Claim", "click Options", "wait 0.5", "click SFX", "click Back");
				// PrefsStack keeps its items in the pref named by its constructor argument. After
				// one push and one pop, the second launch expects that pref to be empty.
				run.Call(Activator.CreateInstance(run.Type("PrefsStack"), "Stack"), "Push", "a");
			}
			using (var run = new GameRun(dir))
			{
				string screen = run.Do("screen");
				Assert.Contains("text Coins: 120", screen);
				Assert.Contains("text Best: BEST: 7", screen);
				object data = Instance(run, "PlayerData");
				bull = Enum.Parse(run.Type("CharacterType"), "Bull");
				Assert.True((bool)run.Call(data, "IsCharacterUnlocked", bull));
				Assert.Equal(3, run.Call(data, "GetCharacterColorIndex", bull, Enum.Parse(run.Type("CharacterColors"), "Wear1Color")));
				Assert.True((bool)run.Call(data, "IsDunkUnlocked", Enum.Parse(run.Type("DunkType"), "Tomahawk")));
				Assert.False((bool)run.Get(run.Type("PlayerPrefsAdapter"), "SFX"));
				object stack = Activator.CreateInstance(run.Type("PrefsStack"), "Stack");
				Assert.Equal("a", run.Call(stack, "Peek"));
				run.Call(stack, "Pop");
				Assert.Equal("", Pref(run, "Stack"));
			}
			string prefs = Path.Combine(dir, "PlayerPrefs.json");
			var all = JsonNode.Parse(File.ReadAllText(prefs)).AsObject();
			// Pref strings are stored with a leading "s" mark; it is dropped here and put back
			// below.
			string save = ((string)all["GameDataEncoded"]).Substring(1);
			// Keeps about half of the saved text, cut to a multiple of four characters. A
			// 100-character save keeps 100 / 8 * 4 = 48.
			all["GameDataEncoded"] = "s" + save.Substring(0, save.Length / 8 * 4);
			File.WriteAllText(prefs, all.ToJsonString());
			using (var run = new GameRun(dir))
			{
				// The damaged save is reported and replaced by a fresh one. SFX lives in its own
				// pref, so it stays off.
				Assert.Contains("Cannot deserialize data", run.Output);
				Assert.Contains("text Coins: 0", run.Do("screen"));
				Assert.False((bool)run.Call(Instance(run, "PlayerData"), "IsCharacterUnlocked", Enum.Parse(run.Type("CharacterType"), "Bull")));
				Assert.False((bool)run.Get(run.Type("PlayerPrefsAdapter"), "SFX"));
			}
		}

		[Fact]
		public void LoggedEventsAreUploadedInPacks()
		{
			using var server = new Server(path => (200, ""));
			string dir = NewDir();
			// A send period of 1 s lets the pack go out without a manual push.
			using var run = Start(dir, server, """{"MicroAnalyticsSendTimeSpan": 1}""");
			LogEvent(run, "first-event");
			Until(run, () => server.Seen("PUT /analytics").Length == 1);
			// The test expects the pack file in MicroNative to be deleted once the upload is done.
			Until(run, () => Directory.GetFiles(Path.Combine(dir, "MicroNative")).Length == 0);
			string put = server.Seen("PUT /analytics")[0];
			// Log entries read "METHOD path body", so the JSON body starts at the first '{'.
			Assert.Equal("first-event", (string)JsonNode.Parse(put.Substring(put.IndexOf('{')))["eventPack"]["events"][0]["label"]);
		}

		[Fact]
		public void APromoListAndItsImagesLoadIntoTheDataFolderAndTheNextStartShowsThePromo()
		{
			// games.json lists one game with an icon. Any path under /images/ answers "image";
			// every other path answers 404.
			using var server = new Server(path => path.EndsWith("/games.json")
				? (200, """[{"GameName": "Sister", "GameID": "com.telrenex.sister", "HaveIcon": true, "Probability": 1, "Version": 1}]""")
				: (path.Contains("/images/") ? 200 : 404, "image"));
			string dir = NewDir();
			using (var run = Start(dir, server))
			{
				Assert.Contains("scenes: GameDirectorScene, GameScene, MainScene", run.Do("screen"));
				// The first launch has no cached list, so it reaches the main menu. The skip lets
				// the download run, and the save message for the icon marks it done.
				Skip(run, 3.5f);
				run.WaitFor("CrossPromo saving file : IconSister.jpg", 5);
			}
			Assert.Equal("image", File.ReadAllText(Path.Combine(dir, "FullScreenSister.jpg")));
			// A second launch with the cached list and images shows the promo scene first. Promo
			// opens the store link built from GameID, and then the game goes on to the main menu.
			using (var run = new GameRun(dir))
			{
				string screen = run.Do("wait 0.2", "screen");
				Assert.Contains("scenes: GameDirectorScene, PlayFabScene", screen);
				Assert.Contains("buttons: Promo, Close", screen);
				Assert.Contains("market://details?id=com.telrenex.sister", run.Do("click Promo"));
				Assert.Contains("scenes: GameDirectorScene, GameScene, MainScene", run.Do("wait 1", "screen"));
			}
		}

		[Fact]
		public void TheContainerPicksAnExperimentByWeightKeepsItAndItsValuesDriveTheGame()
		{
			string dir = NewDir();
			// Weight 0 for A leaves B as the only pick. Keys under "" are the defaults and keys
			// under "B" are the experiment's values, which the asserts expect to win.
			const string experiment = """
				{"expKey": {"A": "A", "B": "B"}, "ExperimentWeights": "A-0;B-5", "MascotPrices": {"": "100;200;300;400;500;600", "B": "10;20;30;40;50;60"},
				 "MascotsOrder": {"B": "Bull;Lion;Coyote"}, "TimesToDunkUnlock": {"B": "2;4"}, "ProgressionDifficultyRanges": {"B": "Hard_2-0-100000"},
				 "SectionsDifficulty": {"B": "Hard_3:1"}}
				""";
			using (var run = Start(dir, null, experiment, realTime: false))
			{
				// The first launch records the experiment and marks the player as having had one.
				Assert.Equal(new[] { "B", "True", "True" }, new[] { "GTM_EXP_ID", "GTM_HAD_EXP", "GTM_OLD_PLAYER" }.Select(k => Pref(run, k)));
				Assert.Equal(new List<int> { 10, 20, 30, 40, 50, 60 }, run.Get(Instance(run, "MascotPriceExperiment"), "Variation"));
				var order = (IEnumerable)run.Call(Instance(run, "CharactersInfoDB"), "GetCharactersOrderInStore");
				Assert.Equal("Bull Lion Coyote", string.Join(" ", order.Cast<object>()));
				Assert.Equal(new List<float> { 2, 4 }, run.Get(Find(run, "NewTrickUnlocker"), "nextTrickUnlockTime"));
				object sections = Find(run, "SectionSelector");
				// Only the B range Hard_2-0-100000 is set, and it covers score 50.
				Assert.Equal("Hard_2", string.Join(" ", ((IEnumerable)run.Call(run.Get(sections, "progressionController"), "GetAvailableDifficultiesAtScore", 50)).Cast<object>()));
				var section1 = ((IEnumerable)run.Get(sections, "sectionsDifficultyInfo")).Cast<object>().First(i => run.Get(i, "sectionName").ToString() == "section_1");
				Assert.Equal("Hard_3", run.Get(section1, "difficulty").ToString());
			}
			// A relaunch keeps B from prefs instead of drawing again, and it reports an existing
			// player.
			using (var run = new GameRun(dir))
			{
				object gtm = Instance(run, "GoogleTagManagerPlugin");
				Assert.Equal("B", run.Call(gtm, "GetValueFromDataLayer", "expID"));
				Assert.Equal("False", run.Call(gtm, "GetValueFromDataLayer", "IsNewPlayer"));
				Assert.Equal("B", Pref(run, "GTM_EXP_ID"));
			}
		}

		[Fact]
		public void EcpmLoadsAfterACountryRetryIsNotFetchedAgainWithin12HoursAndAnAdStartLogsTheRevenue()
		{
			int countryCalls = 0;
			// The country text "P#L#" has pepper "#" mixed in, and the interstitial "2#5" loses
			// its pepper to read 25. The rewarded eCPM is 40, and all other paths answer 404.
			using var server = new Server(path =>
				path == "/country.json" ? (++countryCalls == 1 ? 500 : 200, EcpmJson("country", "P#L#", "k9", "#", "country-pass"))
				: path == "/ecpm/mascotdunks/android/Interstitial/PL.json" ? (200, EcpmJson("ecpm", "2#5", "s", "#", "ecpm-pass"))
				: path == "/ecpm/mascotdunks/android/RewardedVideo/PL.json" ? (200, EcpmJson("ecpm", "40", "t", "#", "ecpm-pass"))
				: (404, ""));
			string dir = NewDir();
			using (var run = Start(dir, server, """{"AdTimeAfterGameInstalled": 0, "AdTimeBetweenAds": 0}"""))
			{
				// The first country request gets 500. Skipping 61 s of game time lets the retry
				// run, after which both eCPMs are fetched for PL.
				run.WaitFor("Cannot download json with Country info", 5);
				Skip(run, 61);
				Type prefs = run.Type("PlayerPrefsAdapter");
				Until(run, () => (float)run.Get(prefs, "EcpmStatic") == 25 && (float)run.Get(prefs, "EcpmRewarded") == 40);
				Assert.Equal("PL", run.Get(prefs, "EcpmCountryCode"));
				// Exactly one retry: 500 first, then 200.
				Assert.Equal(2, countryCalls);
				run.Do();
				Assert.True((bool)run.Call(run.Call(run.Type("JalvoVio.AdAdapter"), "GetInstance"), "ShowInterstitial"));
				// An eCPM of 25 is 25 / 1000 = 0.025 per ad. Since that is rounded to 0.02 or 0.03
				// by chance, the pattern accepts both.
				Assert.Matches(@"FB event fb_mobile_purchase 0\.0[23]\r?\n", run.Do());
			}
			// Within 12 hours of the last fetch, a relaunch must not download again.
			using (var run = new GameRun(dir))
				Assert.DoesNotContain("ECPM: Start to download", run.Output);
		}

		[Fact]
		public void PacksRotateAnswers200_400_409RemoveAPack500RetriesItAndPacksOverTheLimitAreDropped()
		{
			// These are the answers to the analytics uploads, in order: the first try of a pack
			// gets 500, its retry gets 200, and the next two uploads get 400 and 409.
			var codes = new Queue<int>(new[] { 500, 200, 400, 409 });
			using var server = new Server(path => (path == "/analytics" ? codes.Dequeue() : 404, ""));
			// Automatic upload is off and the send period is huge, so packs pile up until the
			// uploader is started by hand. The pack limit is 4.
			using var run = Start(NewDir(), server, """{"IsMicroAnalyticsEnabled": false, "MicroAnalyticsPacksLimit": 4, "MicroAnalyticsSendTimeSpan": 100000}""");
			Type analytics = run.Type("SelbeDor.MicroAnalytics.MicroAnalytics");
			object instance = run.Get(analytics, "Instance");
			// Each push closes a pack holding only that one event, so pack i holds the label
			// "pack" + i.
			for (int i = 1; i <= 6; i++)
			{
				LogEvent(run, "pack" + i);
				run.Call(analytics, "PushAllEvents");
			}
			// Opted out: no event is kept, so no pack comes of it.
			run.Call(analytics, "SetOptOut", true);
			LogEvent(run, "opted-out");
			run.Call(analytics, "PushAllEvents");
			// All six packs still wait. None has been dropped yet, and the opted-out event added
			// none.
			Assert.Equal(6, run.Call(instance, "GetNumberOfWaitingPacks"));
			run.Call(analytics, "SetOptOut", false);
			// GetComponent(Type) is called through reflection because EventUploader is only known
			// by name.
			object uploader = run.Type("UnityEngine.Component").GetMethod("GetComponent", new[] { typeof(Type) })
				.Invoke(instance, new object[] { run.Type("SelbeDor.MicroAnalytics.EventUploader") });
			// The uploader the game uses where no native one runs: its retry waits (10 s after a failure) pass at 20x.
			run.Set(uploader, "isEnabled", true);
			run.Set(run.Type("UnityEngine.Time"), "timeScale", 20f);
			uploader.GetType().GetMethod("StartCoroutine", new[] { typeof(IEnumerator) }).Invoke(uploader, new[] { run.Call(uploader, "UploadMicroAnalyticsPack") });
			Until(run, () => (int)run.Call(instance, "GetNumberOfWaitingPacks") == 0);
			// Packs 1-3 are never sent. Pack4 goes out twice (500, then 200), pack5 gets 400 and
			// pack6 gets 409, and each of those answers removes its pack.
			Assert.Equal(new[] { "pack4", "pack4", "pack5", "pack6" }, server.Seen("PUT /analytics").Select(r => Regex.Match(r, @"pack\d").Value));
			// Afterwards the pack prefs are cleared and the next pack id is 7, one past the six
			// used.
			Assert.Equal(new[] { "", "", "7" }, new[] { "MICROANALYTICS_PACK_1", "MICROANALYTICS_PACK_6", "MICROANALYTICS_FIRST_PACK_ID" }
				.Select(k => k.EndsWith("ID") ? run.Call(run.Type("UnityEngine.PlayerPrefs"), "GetInt", k, 0).ToString() : Pref(run, k)));
		}

		[Fact]
		public void CrossPromoFetchesOnlyImagesOfChangedGamesAndNeverWritesOutsideTheDataFolder()
		{
			// The data folder sits inside root, so a name that climbs two levels up from it would
			// land in root.
			string root = NewDir(), dir = Path.Combine(root, "data");
			Directory.CreateDirectory(dir);
			// Cached from an earlier start: games A and B, version 1, without icons (so there is no promo to show: the start goes on).
			const string old = """[{"GameName": "A", "GameID": "a", "Probability": 0.5, "Version": 1}, {"GameName": "B", "GameID": "b", "Probability": 0.5, "Version": 1}]""";
			// Pref strings are stored with a leading "s" mark.
			File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), new JsonObject { ["CROSSPROMO_GAMES_INFO_JSON_STRING"] = "s" + old }.ToJsonString());
			foreach (string game in new[] { "A", "B" })
				File.WriteAllText(Path.Combine(dir, "FullScreen" + game + ".jpg"), "old");
			// The new list keeps A at version 1, raises B to version 2, adds C with an icon, and
			// adds a game whose name climbs out of the folder. Every image request answers "new".
			using var server = new Server(path => path.EndsWith("/games.json") ? (200, """
				[{"GameName": "A", "GameID": "a", "Probability": 0.4, "Version": 1}, {"GameName": "B", "GameID": "b", "Probability": 0.4, "Version": 2},
				 {"GameName": "C", "GameID": "c", "HaveIcon": true, "Probability": 0.1, "Version": 1}, {"GameName": "x/../../evil", "GameID": "e", "Probability": 0.1, "Version": 1}]
				""") : (200, "new"));
			using var run = Start(dir, server);
			Assert.Contains("scenes: GameDirectorScene, GameScene, MainScene", run.Do("wait 0.2", "screen"));
			Skip(run, 3.5f);
			// This is the save message for the last file in the list.
			run.WaitFor(" : FullScreenx/../../evil.jpg", 5);
			// Only changed or new games are fetched: nothing for A, the full-screen image for B,
			// and both images for C. The "../" parts of the last name are resolved in the URL, so
			// that request reaches /promo/MDAndroid/evil.jpg.
			Assert.Equal(new[] { "/promo/MDAndroid/images/FullScreenB.jpg", "/promo/MDAndroid/images/FullScreenC.jpg", "/promo/MDAndroid/images/IconC.jpg", "/promo/MDAndroid/evil.jpg" },
				server.Seen(".jpg").Select(r => r.Split(' ')[1]));
			// A keeps its old image, while B's is replaced.
			Assert.Equal(new[] { "old", "new", "new", "new" }, new[] { "FullScreenA", "FullScreenB", "FullScreenC", "IconC" }.Select(f => File.ReadAllText(Path.Combine(dir, f + ".jpg"))));
			Assert.False(File.Exists(Path.Combine(root, "evil.jpg")));
		}

		[Fact]
		public void ExperimentIdsFollowTheWeightsAndIdsWhoseContainerHasNoExperimentAreSkipped()
		{
			using var run = new GameRun();
			object gtm = Instance(run, "GoogleTagManagerPlugin");
			List<string> Ids(string weights) => (List<string>)run.Call(gtm, "GetExpIDList", weights);
			// Each "id-weight" entry puts that many copies of the id in the list, and the trailing
			// ';' adds nothing. So "A-1;B-3;" gives A, B, B, B in some order.
			Assert.Equal(new[] { "A", "B", "B", "B" }, Ids("A-1;B-3;").OrderBy(id => id));
			Assert.Empty(Ids(""));
			// B fills 3 of the 4 entries, so about 2000 * 3/4 = 1500 first picks should be B. The
			// range allows 100 either way.
			Assert.InRange(Enumerable.Range(0, 2000).Count(_ => Ids("A-1;B-3")[0] == "B"), 1400, 1600);
			// Rewrites the container, clears the stored experiment and initializes again. It
			// returns "id/hadExperiment".
			string Pick(string container)
			{
				File.WriteAllText(Path.Combine(run.DataDir, "gtm_container.json"), container);
				foreach (string key in new[] { "GTM_EXP_ID", "GTM_HAD_EXP" })
					run.Call(run.Type("UnityEngine.PlayerPrefs"), "DeleteKey", key);
				run.Call(gtm, "Initialize");
				return Pref(run, "GTM_EXP_ID") + "/" + Pref(run, "GTM_HAD_EXP");
			}
			// A has no expKey entry, so only B can be chosen, whatever the draw.
			Assert.Equal("exp-b/True", Pick("""{"expKey": {"B": "exp-b"}, "ExperimentWeights": "A-50;B-50"}"""));
			// With empty weights there is no experiment id and no flag.
			Assert.Equal("/", Pick("""{"expKey": {"B": "exp-b"}, "ExperimentWeights": ""}"""));
			// A plain-string expKey is used as the id as it stands, and GTM_HAD_EXP stays unset.
			Assert.Equal("kept/", Pick("""{"expKey": "kept", "ExperimentWeights": "A-50;B-50"}"""));
		}

		[Fact]
		public void EcpmFieldsDecodeWithSaltPassAndPepperAndIncomeRoundsToPenniesByChance()
		{
			using var run = new GameRun();
			object ecpm = Find(run, "RemoteECPM");
			string Decode(string json, string pass, string field) => (string)run.Call(ecpm, "ExtractAndDecodeField", Encoding.UTF8.GetBytes(json), pass, field);
			string country = EcpmJson("country", "P#L#", "k9", "#", "country-pass");
			Assert.Equal("PL", Decode(country, "country-pass", "country"));
			// Another pass gives a different key, so the original text doesn't come back.
			Assert.NotEqual("PL", Decode(country, "other-pass", "country"));
			// Text that isn't Base64 yields the empty string.
			Assert.Equal("", Decode("""{"salt": "k9", "pepper": "#", "country": "not base64!"}""", "country-pass", "country"));
			// The pepper "#" is removed before parsing, so "#2.#5" reads 2.5.
			Assert.Equal(2.5f, run.Call(ecpm, "ExtractEcpm", Encoding.UTF8.GetBytes(EcpmJson("ecpm", "#2.#5", "s", "#", "ecpm-pass")), 1f));
			// Text that can't be parsed gives 0.
			Assert.Equal(0f, run.Call(ecpm, "ExtractEcpm", Encoding.UTF8.GetBytes(EcpmJson("ecpm", "n/a", "s", "#", "ecpm-pass")), 1f));
			// The part below a penny becomes a whole penny with its own probability.
			Assert.Equal(0.03, RemoteECPM.CalculateIncomeToReport(0.0234f, 0.3f), 5);
			Assert.Equal(0.02, RemoteECPM.CalculateIncomeToReport(0.0234f, 0.35f), 5);
			// Zero income reports zero, whatever the draw.
			Assert.Equal(0.0, RemoteECPM.CalculateIncomeToReport(0f, 0f), 5);
		}
	}
}
