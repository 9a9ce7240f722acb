using System;
using Xunit;
namespace Game.Tests
{
	public class ScratchH10
	{
		[Fact]
		public void S()
		{
			for (int i = 0; i < 2; i++)
			{
				var run = new GameRun();
				run.Do("click Claim", "wait 1");
				run.Dispose();
				var again = new GameRun(run.DataDir);
				var pd = again.Get(again.Type("PlayerData"), "Instance");
				try { again.Call(pd, "Deserialize", again.Get(again.Type("PlayerPrefsAdapter"), "GameDataEncoded")); }
				catch (Exception e) { Assert.Fail(e.ToString()); }
			}
		}
	}
}
