/// <summary>
/// Holds the running coin and score counts for one play session in AntiHackInt wrappers and raises
/// the static OnSessionDataChanged event after Restart, AddCoin and AddScore. Each coin also goes
/// straight into the persistent coin total in PlayerData. RefreshTotalDistance copies the session
/// into the persistent data: when the session beats the stored record it saves the new record, may
/// report it to the best-score leaderboard and logs the first score of at least 2 once, and on
/// every call it adds the session score to the stored total score and reports that total. Since the
/// total is added on each call, calling RefreshTotalDistance twice for one session counts the score
/// twice.
/// </summary>
public class SessionInfo : ISessionInfo
{
    public static System.Action<ISessionInfo> OnSessionDataChanged = (a) => { };

    private AntiHackInt sessionCoins;
    private AntiHackInt sessionScore;

    public int SessionCoins {
        get
        {
            return sessionCoins.p_value;
        }
        set
        {
            sessionCoins.p_value = value;
        }
    }

    public int SessionScore {
        get
        {
            return sessionScore.p_value;
        }
        set
        {
            sessionScore.p_value = value;
        }
    }

    public SessionInfo()
    {
        sessionCoins = new AntiHackInt();
        sessionScore = new AntiHackInt();
        Restart();
    }

    public void Restart()
    {
        SessionCoins = 0;
        SessionScore = 0;
        OnSessionDataChanged(this);
    }

    public void AddCoin()
    {
        SessionCoins += 1;
        Singleton<PlayerData>.Instance.SetCoinsCount(Singleton<PlayerData>.Instance.GetCoinsCount() + 1);

        OnSessionDataChanged(this);
    }

    public void AddScore()
    {
        SessionScore += 1;
        OnSessionDataChanged(this);
    }

    public void RefreshTotalDistance()
    {
        int prevRecord = Singleton<PlayerData>.Instance.GetRecordScore();
        if (SessionScore > prevRecord)
        {
            Singleton<PlayerData>.Instance.SetRecordScore(SessionScore);
            TopRecordBounds bounds = new TopRecordBounds();
            bool shouldRecordInfo = SessionScore < UnityEngine.Random.Range(bounds.LowerBound, bounds.UpperBound);
            if(shouldRecordInfo)
            {
                Singleton<JalvoVio.RankingCloudAdapter>.Instance.p_rankingInstance.ReportScore(JalvoVio.RCLeaderboard.BEST, SessionScore);
            }
            if(SessionScore >= 2 && !PlayerPrefsAdapter.HasReportedMinScore)
            {
                SelbeDor.Onboarding.FirstTimes.ScoredMin2.LogEvent();
                SelbeDor.Onboarding.AmmountOfTriesBeforeScoring2.Ammount.LogEvent(PlayerPrefsAdapter.TotalRunStartTimes);
                PlayerPrefsAdapter.HasReportedMinScore = true;
            }
        }
        Singleton<PlayerData>.Instance.SetTotalScore(Singleton<PlayerData>.Instance.GetTotalScore() + SessionScore);
        Singleton<JalvoVio.RankingCloudAdapter>.Instance.p_rankingInstance.ReportScore(JalvoVio.RCLeaderboard.TOTAL, Singleton<PlayerData>.Instance.GetTotalScore());
    }
}
