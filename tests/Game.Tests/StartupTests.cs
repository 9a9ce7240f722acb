/*
 * Checks the main menu of a fresh launch through GameRun. It also drives CustomFontText directly
 * on the engine host to check two things: a letter without an outline sprite gets no outline, and
 * a refresh destroys the materials of the previous letters.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class StartupTests
	{
		[Fact]
		public void StartUpReachesTheMainMenuWithCoinsBestAndLastScore()
		{
			using var run = new GameRun();
			string screen = run.Do("screen");
			Assert.Contains("scenes: GameDirectorScene, GameScene, MainScene", screen);
			Assert.Contains("text Coins: 0", screen);
			Assert.Contains("text Best: BEST: 0", screen);
			Assert.Contains("text LastScore: 0", screen);
			Assert.DoesNotContain("PlayFabScene", screen);
		}

		[Fact]
		public void ALetterWithoutAnOutlineSpriteSpawnsAloneAndARefreshDestroysTheOldLetterMaterials()
		{
			string dir = Directory.CreateTempSubdirectory("game-test").FullName;
			EngineHost.Reset(dir, dir, 1);
			// The sprites are A, B and "out_B", so only B has an outline sprite and only the
			// second letter should get an outline.
			var font = B.Set(B.Asset<CustomFontDefinition>("Font1"), "sprites", new List<Sprite> { B.Sprite("A"), B.Sprite("B"), B.Sprite("out_B") });
			B.Set(B.Set(B.Set(font, "isOutline", true), "letterPrefab", B.Prefab("Letter", go => B.Add<Image>(go))), "outlinePrefab", B.Prefab("Outline", go => B.Add<Image>(go)));
			EngineHost.RegisterAsset("DBs/CustomFonts/Font1", font);
			var text = B.FontText("Text", null, "AB");
			text.Refresh();
			var letters = (List<CustomFontText.SpawnedLetter>)typeof(CustomFontText).GetField("spawnedLetters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(text);
			Assert.Equal(2, letters.Count);
			Assert.Null(letters[0].outline);
			Assert.NotNull(letters[1].outline);
			// The materials are captured before the refresh so they can be checked afterwards.
			var materials = new[] { letters[0].letter.material, letters[1].letter.material, letters[1].outline.material };
			text.SetHighlight(true);
			// One engine step lets the pending destroys take effect.
			EngineHost.Step(0.02f);
			// Unity's == reports a destroyed object as null even while the reference is still set,
			// which Assert.Null would not detect.
			Assert.All(materials, material => Assert.True(material == null));
		}
	}
}
