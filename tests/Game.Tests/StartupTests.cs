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
	}
}
