/*
 * Wires up the main menu scene. A director calls Init once, which sets up the layout, the canvas
 * animations, the store button, the score and coins display and the upper menu, in that order.
 * After that, the UI button handlers forward to the director or toggle scene objects. The score
 * display's OnRefresh event is routed to the store button's Refresh. The upper menu gets the score
 * display's Refresh as its callback, so a reward granted there redraws the coins and then the
 * store button. The leaderboard handler also counts visits in player prefs.
 */
using static SelbeDor.Onboarding.FirstTimes;

using JalvoVio;

using UnityEngine;

public class MainSceneController : MonoBehaviour
{
    [SerializeField]
    private MainSceneScoreAndCoins mainSceneScoreAndCoins;

    [SerializeField]
    private MainSceneUpperMenu upperMenu;

    [SerializeField]
    private MainSceneObjectsDeactivator mainSceneObjectsDeactivator;

    [SerializeField]
    private SceneRatioAdjuster ratioAdjuster;

    [SerializeField]
    private SceneCanvasAnimationsInitializer sceneAnimations;

    [SerializeField]
    private StoreButtonBlink storeButton;

    private IMainSceneDirector director;

    public void Init(IMainSceneDirector director, bool animateUI, bool isFirstLoading, ISessionInfo sessionInfo = null)
    {
        this.director = director;

        ratioAdjuster.Init();
        sceneAnimations.Init(animateUI);
        if (animateUI)
        {
            sceneAnimations.StartAnimations();
        }

        storeButton.Init();

        mainSceneScoreAndCoins.Init(sessionInfo);
        // Subscribed after mainSceneScoreAndCoins.Init, so the Refresh that Init runs does not
        // reach the store button; every later Refresh does.
        mainSceneScoreAndCoins.OnRefresh += OnCoinsAndScoreRefreshed;

        // Passing Refresh as a callback lets the upper menu redraw coins and score after a reward
        // without holding a reference to the score component.
        upperMenu.Init(sessionInfo, isFirstLoading, mainSceneScoreAndCoins.Refresh);
    }

    public void OnStartButtonClick()
    {
        director.StartGame();
    }

    public void OnStoreButtonClick()
    {
        director.OpenStore();
    }

    public void OnOptionsButtonClick()
    {
        director.OpenOptions();
    }

    public void OnVIPExplainButtonClick()
    {
        director.OpenVIPExplain();
    }

    public void OnLeaderboardsButtonClick()
    {
        if (RankingCloudAdapter.Instance.p_rankingInstance.p_IsAuthenticated)
        {
            RankingCloudAdapter.Instance.p_rankingInstance.ShowLeaderboards();
        }
        else
        {
            RankingCloudAdapter.Instance.p_rankingInstance.Login();
        }

        // The persisted counter grows on every click, so the event below fires only on the click
        // that makes the stored value 1.
        PlayerPrefsAdapter.LeaderboardVisitedTimes = PlayerPrefsAdapter.LeaderboardVisitedTimes + 1;
        if (PlayerPrefsAdapter.LeaderboardVisitedTimes == 1)
        {
            LeaderboardsVisited.LogEvent();
        }
    }

    public void OnOptionsSceneEnter()
    {
        mainSceneObjectsDeactivator.OnEnterToOptions();
    }

    public void OnOptionsSceneExit()
    {
        mainSceneObjectsDeactivator.OnExitFromOptions();
    }

    public void OnVIPExplainSceneEnter()
    {
        mainSceneObjectsDeactivator.OnEnterToVIPExplain();
    }

    public void OnVIPExplainSceneExit()
    {
        mainSceneObjectsDeactivator.OnExitFromVIPExplain();
    }

    private void OnCoinsAndScoreRefreshed()
    {
        storeButton.Refresh();
    }
}
