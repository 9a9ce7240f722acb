/*
 * Entry point of the gameplay scene. On Start it announces itself through the static OnEnter hook
 * so a director can call Init. Init passes the director to the gameplay manager and starts the
 * canvas animations with true. After that, the start, continue, unpause, abort, store-exit and
 * session-info calls are all forwarded to the gameplay manager.
 */
using System;
using UnityEngine;

public class GameSceneManager : MonoBehaviour
{
    [SerializeField] private GameplayManager gameplayManager;
    [SerializeField] private SceneCanvasAnimationsInitializer animationsInitializer;

    public static Action<GameSceneManager> OnEnter = (a) => { };

    private void Start()
    {
        OnEnter.Invoke(this);
    }

    public void Init(IGameSceneDirector director)
    {
        gameplayManager.Init(director);
        animationsInitializer.Init(true);
    }

    public void StartGame()
    {
        gameplayManager.StartGameWithAd();
    }

    public void ContinueGame()
    {
        gameplayManager.OnContinue();
    }

    public void AbortSession()
    {
        gameplayManager.AbortSession();
    }

    public void OnExitFromStore()
    {
        gameplayManager.RefreshPlayerCharacter();
    }

    public ISessionInfo GetSessionInfo()
    {
        return gameplayManager.GetSessionInfo();
    }


    public void UnpauseGame()
    {
        gameplayManager.OnBackFromPause();
    }
}
