/*
 * Entry point of the main menu scene. It announces itself through the static OnEnter hook on
 * Start. It then forwards Init and the enter and exit notices for the options and VIP explain
 * overlays to its controller.
 */
using System;
using UnityEngine;

public class MainSceneManager : MonoBehaviour
{
    [SerializeField] private MainSceneController mainSceneController;

    public static Action<MainSceneManager> OnEnter = (a) => { };

    private void Start()
    {
        OnEnter.Invoke(this);
    }

    /// <summary>
    /// sessionInfo defaults to null and is passed through unchanged, for callers with no finished
    /// session to show.
    /// </summary>
    public void Init(IMainSceneDirector director, bool animateUI, bool isFirstLoading,
        ISessionInfo sessionInfo = null)
    {
        mainSceneController.Init(director, animateUI, isFirstLoading, sessionInfo);
    }

    public void OnOptionsSceneEnter()
    {
        mainSceneController.OnOptionsSceneEnter();
    }

    public void OnOptionsSceneExit()
    {
        mainSceneController.OnOptionsSceneExit();
    }

    public void OnVIPExplainSceneEnter()
    {
        mainSceneController.OnVIPExplainSceneEnter();
    }

    public void OnVIPExplainSceneExit()
    {
        mainSceneController.OnVIPExplainSceneExit();
    }
}
