/*
 * Decides whether the upper menu shows the video gift or the trick unlocker, and shares one
 * animation component between both. The choice rests on a persisted flag that flips each time the
 * menu is entered with session info. After consecutive games, the gift and the unlocker therefore
 * alternate.
 */
using JalvoVio;

using System;

using UnityEngine;

public class MainSceneUpperMenu : MonoBehaviour
{
    [SerializeField]
    private NewTrickUnlocker trickUnlocker;

    [SerializeField]
    private VideoGift videoGift;

    [SerializeField]
    private MainSceneUpperMenuAnimation animations;

    private bool isTimeToVideoGift = false;

    private Action refreshGUI;

    public void Init(ISessionInfo sessionInfo, bool isFirstLoading, Action refreshGUI)
    {
        this.refreshGUI = refreshGUI;
        animations.Init();

        trickUnlocker.Init(animations);
        videoGift.Init(sessionInfo, isFirstLoading, OnVideoAdWatched, animations);

        if(sessionInfo != null)
        {
            // Example: the flag is false and the player returns from a game, so it becomes true
            // and the gift shows if an ad is ready; on the next return it becomes false again.
            PlayerPrefsAdapter.IsVideoGiftTimeInMainMenu = !PlayerPrefsAdapter.IsVideoGiftTimeInMainMenu;
        }

        // First loading or a claimable trick forces the unlocker, and writing false here also
        // resets the alternation.
        if(isFirstLoading || trickUnlocker.IsTimeToNextTrickUnlock())
        {
            PlayerPrefsAdapter.IsVideoGiftTimeInMainMenu = false;
        }

        if (videoGift.IsReady
            && PlayerPrefsAdapter.IsVideoGiftTimeInMainMenu
            && !trickUnlocker.IsTimeToNextTrickUnlock()
            && !isFirstLoading)
        {
            videoGift.Show();
            trickUnlocker.Hide();
        }
        else
        {
            trickUnlocker.Show();
            videoGift.Hide();
        }
    }

    private void OnVideoAdWatched()
    {
        refreshGUI();
        trickUnlocker.Show();
        videoGift.Hide();
        animations.Enter();
    }
}
