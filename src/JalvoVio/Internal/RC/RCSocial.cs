/*
 * Wraps UnityEngine.Social: Login starts authentication and only logs its result, and the report
 * methods resolve an enum to a platform id before reporting, logging success or failure in their
 * callbacks. Nothing is retried or queued.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JalvoVio.Internal.RC
{
	// Ranking cloud over UnityEngine.Social. Ids come from the configs; an enum without a config
	// uses its own name as id.
	public class RCSocial
	{
		private readonly List<LeaderboardCfg> leaderboards;
		private readonly List<AchievementsCfg> achievements;

		public RCSocial(List<LeaderboardCfg> leaderboards, List<AchievementsCfg> achievements)
		{
			this.leaderboards = leaderboards;
			this.achievements = achievements;
		}

		public bool p_IsAuthenticated
		{
			get { return Social.localUser.authenticated; }
		}

		public void Login()
		{
			Social.localUser.Authenticate(success => Debug.Log("RankingCloud: login " + (success ? "succeeded" : "failed")));
		}

		public void ShowLeaderboards()
		{
			Social.ShowLeaderboardUI();
		}

		public void ReportScore(RCLeaderboard leaderboard, int score)
		{
			string id = leaderboard.ToString();
			// Every config is checked and the last match wins; with no match the enum name stays
			// as the id. Example: two configs for one enum means the second's id is used.
			foreach (LeaderboardCfg cfg in leaderboards)
			{
				if (cfg.leaderboardEnum == leaderboard)
					id = cfg.leaderboardId;
			}
			Social.ReportScore(score, id, success => Debug.Log("RankingCloud: score " + score + " to " + id + (success ? " reported" : " not reported")));
		}

		public void AchievementUnlock(RCAchievement achievement)
		{
			string id = achievement.ToString();
			foreach (AchievementsCfg cfg in achievements)
			{
				if (cfg.achievementEnum == achievement)
					id = cfg.achievementId;
			}
			// 100.0 reports the achievement as fully complete.
			Social.ReportProgress(id, 100.0, success => Debug.Log("RankingCloud: achievement " + id + (success ? " unlocked" : " not unlocked")));
		}
	}
}
