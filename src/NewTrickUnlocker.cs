/*
 * Runs a timer that unlocks the next dunk after a per-step wait and drives the upper-menu panel
 * for it. While timerWorking is true, Update calls Refresh every frame. Refresh picks the
 * right-side content (unlocked count, claim button or reward video button) and redraws the texts
 * and the progress bar. A claim, made directly or after a fully watched reward ad, unlocks the
 * first locked trick, stores the unlock time in player prefs, plays the exit animation and
 * reschedules a local notification. The timer resumes when the exit animation ends.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;
using JalvoVio;

public class NewTrickUnlocker : MonoBehaviour
{
    [Serializable]
    private class RightContent
    {
        public RightContentType type;

        public GameObject holder;
    }

    private enum RightContentType
    {
        UnlockedDunksCount,
        ClaimButton,
        VideoButton
    }

    private const string TIME_TO_NEXT_TRICK_FORMAT = "{0}:{1:00}:{2:00}";
    private const string UNLOCKED_TRICKS_COUNT_FORMAT = "{0}/{1}";

    /// <summary>
    /// Wait before each unlock, in minutes, indexed by how many dunks beyond the defaults are
    /// unlocked; the last entry repeats once the list runs out.
    /// </summary>
    [SerializeField]
    private List<float> nextTrickUnlockTime;

    [SerializeField]
    private CustomFontText tricksAmountText;

    [SerializeField]
    private CustomFontText timeToNextTrickText;

    [SerializeField]
    private Image progressBarFill;

    [SerializeField]
    private GameObject newTricksSoon, timerSkin;

    [SerializeField]
    private CustomTextWithShadow dunkName;

    [SerializeField]
    private List<RightContent> rightContent;

    [SerializeField]
    private GameObject[] timerObjects;

    [SerializeField]
    private GameObject dunkReady;

    [SerializeField]
    private DunkUnlockedAnimation dunkUnlockedAnimation;

    [SerializeField]
    private RateMeController rateMe;

    private MainSceneUpperMenuAnimation animations;

    private DateTime lastTrickUnlockedTime;

    /// <summary>
    /// When true, Update recalculates every frame; Refresh clears it when a claim is due or
    /// everything is unlocked, and the end of the exit animation sets it again.
    /// </summary>
    private bool timerWorking = true;

    private bool isNextTrickToUnlockDunk;

    /// <summary>
    /// Cached at Init and on each claim, not per frame. VIP accounts count as ready, so they get
    /// the video button, which then claims without an ad.
    /// </summary>
    private bool isRewardAdReady;

    private TimeSpan TimeSpanToNextTrick
    {
        get
        {
            // Example: 5 unlocked dunks, 3 defaults and 4 list entries give index 2; with 10
            // unlocked the index clamps to 3.
            return TimeSpan.FromMinutes(nextTrickUnlockTime[Mathf.Clamp(PlayerData.Instance.GetUnlockedDunksCount() - TricksDB.defaultDunks.Length, 0, nextTrickUnlockTime.Count - 1)]);
        }
    }

    private TimeSpan TimeElapsedFromLastTrickUnlocked
    {
        get
        {
            return DateTime.UtcNow - lastTrickUnlockedTime;
        }
    }

    private TimeSpan TimeToNextTrick
    {
        get
        {
            return TimeSpanToNextTrick - TimeElapsedFromLastTrickUnlocked;
        }
    }

    public void Init(MainSceneUpperMenuAnimation animations)
    {
        this.animations = animations;

        dunkUnlockedAnimation.Init();

        var remoteTimesToUnlockDunk = new RemoteTimesToUnlockDunk();

        if (remoteTimesToUnlockDunk.IsValid)
        {
            // Remote wait values replace the inspector list only when they are valid.
            nextTrickUnlockTime = remoteTimesToUnlockDunk.Data;
        }

        isRewardAdReady = AdAdapter.GetInstance().IsRewardAdReady() || VIP.IsVIPAccount;

        RefreshLocalLastTimeUnlockTime();
        Refresh();

        // The first notification is scheduled only while the persisted flag is false, and the flag
        // is then set.
        if (PlayerPrefsAdapter.NotificationSecondRun == false)
        {
            TryScheduleNotification();
            PlayerPrefsAdapter.NotificationSecondRun = true;
        }
    }

    public bool IsTimeToNextTrickUnlock()
    {
        return NormalizedTimeToNextDunk() <= 0 && !AreAllTricksUnlocked();
    }

    public float NormalizedTimeToNextDunk()
    {
        // Mathf.InverseLerp clamps to 0..1, so this falls from 1 to 0 as the wait runs out and
        // stays at 0 afterwards. Example: a 3600 second wait with 2700 seconds elapsed gives 1 -
        // 0.75 = 0.25.
        return 1 - Mathf.InverseLerp(0, (float)TimeSpanToNextTrick.TotalSeconds, (float)TimeElapsedFromLastTrickUnlocked.TotalSeconds);
    }

    public void OnClaimButtonClick()
    {
        if (IsTimeToNextTrickUnlock())
        {
            Claim();
			rateMe.CheckRate ();
        }
    }

    public void Claim()
    {
        SoundManager.Instance.PlayConfetti();

        // Rechecked here so the next waiting period uses current ad availability.
        isRewardAdReady = AdAdapter.GetInstance().IsRewardAdReady() || VIP.IsVIPAccount;

        var newTrickInfo = TricksDB.Instance.GetFirstNotUnlockedTrick();
        UnlockTrick(newTrickInfo);
        // The stored time starts the new timer; the local copy is reloaded below and again when
        // the exit animation ends.
        PlayerPrefsAdapter.LastTrickUnlockTime = DateTime.UtcNow;

        // OnExitAnimationEnd restarts the timer and plays the enter animation once this finishes.
        animations.Exit(OnExitAnimationEnd);

        dunkUnlockedAnimation.RunAnimation(newTrickInfo.DunkNameString);

        TryScheduleNotification();

        RefreshLocalLastTimeUnlockTime();
    }

    public void OnVideoButtonClick()
    {
        if (!VIP.IsVIPAccount)
        {
            SoundManager.Instance.MuteMusicWhenMinimised();
            AdAdapter.GetInstance().ShowRewardAds(
                null,
                (bool wasFullWatched) =>
                {
                    SoundManager.Instance.UnmuteMusicWhenMaximised();
                    if (wasFullWatched)
                    {
                        Claim();
                    }
                });
        }
        else
        {
            Claim();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (timerWorking)
        {
            Refresh();
        }
    }

    private void TryScheduleNotification()
    {
        if (!AreAllTricksUnlocked())
        {
            TrickInfo trickInfo = TricksDB.Instance.GetFirstNotUnlockedTrick();
            if (trickInfo == null)
                return;
            string dunkName = PrepareDunkName(trickInfo.DunkNameString);
            // The delay is the full wait for the current step, counted from now, not the remaining
            // time.
            LocalNotificationAdapter.Instance.ScheduleMascotNotification(dunkName, (int)TimeSpanToNextTrick.TotalSeconds);
        }
    }

    private string PrepareDunkName(string dunkName)
    {
        // Title-cases the name: it is lowercased, then the first character and each character
        // after a space are uppercased, so TOMAHAWK SLAM becomes Tomahawk Slam. Index 0 is read
        // unconditionally, so the name must be non-empty.
        dunkName = dunkName.ToLower();
        StringBuilder upperString = new StringBuilder(dunkName);

        upperString[0] = char.ToUpper(upperString[0]);

        for(int i = 0; i < upperString.Length - 1; ++i)
        {
            if(upperString[i] == ' ')
            {
                upperString[i + 1] = char.ToUpper(upperString[i + 1]);
            }
        }

        return upperString.ToString();
    }

    private void OnExitAnimationEnd()
    {
        RefreshLocalLastTimeUnlockTime();
        timerWorking = true;
        animations.Enter();
    }

    private void ShowInRight(RightContentType type)
    {
        foreach (RightContent rc in rightContent)
        {
            // Only holders of the matching type stay active. The VideoButton holder must carry a
            // SkinSelectorVIP so its VIP skin can be refreshed.
            rc.holder.SetActive(rc.type == type);
            if (type == RightContentType.VideoButton && rc.type == RightContentType.VideoButton)
            {
                rc.holder.GetComponent<SkinSelectorVIP>().RefreshSkin();
            }
        }

        // The claim state swaps the countdown objects for the dunk-ready marker; every other state
        // shows the countdown.
        if (type == RightContentType.ClaimButton)
        {
            timerObjects.SetActive(false);
            dunkReady.SetActive(true);
        }
        else
        {
            timerObjects.SetActive(true);
            dunkReady.SetActive(false);
        }

    }

    private void UnlockTrick(TrickInfo trickInfo)
    {
        // Only DunkInfo entries unlock anything; other trick kinds leave player data unchanged.
        if(trickInfo is DunkInfo)
        {
            DunkInfo dunkInfo = (DunkInfo)trickInfo;
            PlayerData.Instance.Unlock(dunkInfo.Type);
        }
    }

    private void Refresh()
    {
        if (!AreAllTricksUnlocked())
        {
            TrickInfo trickInfo = TricksDB.Instance.GetFirstNotUnlockedTrick();

            // Precedence: a due claim comes first. Next comes the video button in the second half
            // of the wait when an ad is ready. Otherwise the unlocked count shows.
            if (IsTimeToNextTrickUnlock())
            {
                if (trickInfo != null)
                {
                    timerWorking = false;
                    ShowInRight(RightContentType.ClaimButton);
                }
                else
                {
                    // A due timer with no locked trick left falls back to the all-unlocked look.
                    AllTricksUnlockedSkinActivate();
                }
            }
            else if (NormalizedTimeToNextDunk() < 0.5f && isRewardAdReady)
            {
                ShowInRight(RightContentType.VideoButton);
                timerWorking = true;
            }
            else
            {
                timerWorking = true;
                ShowInRight(RightContentType.UnlockedDunksCount);
            }

            RefreshTimerSkin(trickInfo);
        }
        else
        {
            AllTricksUnlockedSkinActivate();
        }
    }

    private void AllTricksUnlockedSkinActivate()
    {
        timerSkin.SetActive(false);
        newTricksSoon.SetActive(true);
        timerWorking = false;
    }

    private void RefreshTimerSkin(TrickInfo newTrickInfo)
    {
        // Texts are rewritten only when visible and changed, so the per-frame Refresh does not
        // rebuild them needlessly.
        if (tricksAmountText.isActiveAndEnabled
            && tricksAmountText.prop.textValue != GetUnlockedTricksAmountText())
        {
            tricksAmountText.prop.textValue = GetUnlockedTricksAmountText();
            tricksAmountText.Refresh();
        }

        if (timeToNextTrickText.isActiveAndEnabled
            && timeToNextTrickText.prop.textValue != GetTimeToNextTrickText())
        {
            timeToNextTrickText.prop.textValue = GetTimeToNextTrickText();
            timeToNextTrickText.Refresh();
        }

        if (newTrickInfo != null && dunkName.Text != newTrickInfo.DunkNameString)
        {
            dunkName.SetText(newTrickInfo.DunkNameString);
        }

        progressBarFill.fillAmount = GetFillAmount();
    }

    private void RefreshLocalLastTimeUnlockTime()
    {
        lastTrickUnlockedTime = PlayerPrefsAdapter.LastTrickUnlockTime;
    }

    private bool AreAllTricksUnlocked()
    {
        return PlayerData.Instance.GetUnlockedDunksCount() >= TricksDB.Instance.GetTotalTricksCount();
    }

    private string GetTimeToNextTrickText()
    {
        TimeSpan timeSpan = TimeToNextTrick;
        // Example: 1 h 5 min 9 s remaining prints 1:05:09; once the wait has passed, each
        // component clamps to 0, giving 0:00:00.
        return string.Format(TIME_TO_NEXT_TRICK_FORMAT, GetClampedTime(timeSpan.Hours), GetClampedTime(timeSpan.Minutes), GetClampedTime(timeSpan.Seconds));
    }

    private float GetClampedTime(int value)
    {
        return Mathf.Clamp((float)value, 0, float.MaxValue);
    }

    private string GetUnlockedTricksAmountText()
    {
        return string.Format(UNLOCKED_TRICKS_COUNT_FORMAT, PlayerData.Instance.GetUnlockedDunksCount(), TricksDB.Instance.GetTotalTricksCount());
    }

    private float GetFillAmount()
    {
        // Elapsed time over the wait, e.g. 1800 of 3600 seconds gives 0.5; the value exceeds 1
        // once the wait has passed.
        return (float)((float)TimeElapsedFromLastTrickUnlocked.TotalSeconds / TimeSpanToNextTrick.TotalSeconds);
    }
}
