using System.Collections.Generic;
using UnityEngine;
using JalvoVio.Internal.RC;

namespace JalvoVio
{
	// Leaderboards and achievements of the platform's game service (UnityEngine.Social); signs in on start.
	public class RankingCloudAdapter : Singleton<RankingCloudAdapter>
	{
		[SerializeField]
		private List<LeaderboardCfg> leaderboards = new List<LeaderboardCfg>();
		[SerializeField]
		private List<AchievementsCfg> achievements = new List<AchievementsCfg>();

		public RCSocial p_rankingInstance { get; private set; }

		protected override void Awakened()
		{
			p_rankingInstance = new RCSocial(leaderboards, achievements);
			p_rankingInstance.Login();
		}
	}
}
