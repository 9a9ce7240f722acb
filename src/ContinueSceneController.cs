using UnityEngine;
using UnityEngine.UI;
using JalvoVio;

/// <summary>
/// Offers one continue after a crash: through a rewarded video, or free for a VIP (ContinueManager
/// only opens this scene when the ad is ready or the VIP cooldown has passed). Continuing or
/// declining hands back to the director. Offer analytics, like VideoGift's, count ad offers only.
/// </summary>
public class ContinueSceneController : MonoBehaviour
{
    [SerializeField]
    private SceneRatioAdjuster ratioAdjuster;

    [SerializeField]
    private SkinSelectorVIP continueButtonSkin;

    [SerializeField]
    private Text scoreText;

    private IContinueSceneDirector director;
    private bool wasButtonClicked;

    public void Init(IContinueSceneDirector director, ISessionInfo sessionInfo)
    {
        this.director = director;
        wasButtonClicked = false;

        ratioAdjuster.Init();
        continueButtonSkin.RefreshSkin();
        scoreText.text = sessionInfo.SessionScore.ToString();

        if (!VIP.IsVIPAccount)
        {
            SelbeDor.Offers.Continue.Displayed.LogEvent();
        }
    }

    public void OnContinueButtonClick()
    {
        if (wasButtonClicked)
        {
            return;
        }
        wasButtonClicked = true;

        if (VIP.IsVIPAccount)
        {
            PlayerPrefsAdapter.LastContinueCollectedTime = System.DateTime.UtcNow;
            director.ContinueGame();
        }
        else
        {
            SoundManager.Instance.MuteMusicWhenMinimised();
            AdAdapter.GetInstance().ShowRewardAds(null, OnRewardAdFinished);
        }
    }

    public void OnNoThanksButtonClick()
    {
        if (wasButtonClicked)
        {
            return;
        }
        wasButtonClicked = true;

        if (!VIP.IsVIPAccount)
        {
            SelbeDor.Offers.Continue.Skipped.LogEvent();
        }
        director.LoadMainScreen();
    }

    private void OnRewardAdFinished(bool wasFullyWatched)
    {
        SoundManager.Instance.UnmuteMusicWhenMaximised();
        if (wasFullyWatched)
        {
            SelbeDor.Offers.Continue.Collected.LogEvent();
            director.ContinueGame();
        }
        else
        {
            wasButtonClicked = false;
        }
    }
}
