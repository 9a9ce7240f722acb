// Stands in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) with a local platform.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get { return Local.user; } }

        // Requires an authenticated user; the score is kept in Local.ReportedScores.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = Local.user.authenticated;
            if (ok)
                Local.scores.Add((board, score));
            EngineHost.Print(ok ? "Social: score " + score + " reported to " + board : "Social: not authenticated, score not reported");
            callback?.Invoke(ok);
        }

        // Requires an authenticated user; the progress (0-100) is printed.
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = Local.user.authenticated;
            EngineHost.Print(ok ? "Social: achievement " + achievementID + " progress " + progress : "Social: not authenticated, progress not reported");
            callback?.Invoke(ok);
        }

        public static void ShowLeaderboardUI()
        {
            EngineHost.Print("Social: leaderboard UI shown");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    // The local platform: one local user that authenticates at once; what is reported is kept here.
    public static class Local
    {
        internal static LocalUser user = new LocalUser();
        internal static readonly List<(string, long)> scores = new List<(string, long)>();

        public static IReadOnlyList<(string leaderboardID, long score)> ReportedScores { get { return scores; } }

        // Called by EngineHost.Reset: a new, unauthenticated user and nothing reported.
        internal static void Reset()
        {
            user = new LocalUser();
            scores.Clear();
        }
    }

    internal sealed class LocalUser : ILocalUser
    {
        public string userName { get { return "LocalUser"; } }
        public bool authenticated { get; private set; }

        // Succeeds at once.
        public void Authenticate(Action<bool> callback)
        {
            if (!authenticated)
                EngineHost.Print("Social: authenticated as " + userName);
            authenticated = true;
            callback?.Invoke(true);
        }
    }
}
