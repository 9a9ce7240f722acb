/*
 * On Start it announces itself through the static OnEnter hook. Init stores the director that
 * Unpause and Abort call, so those throw until Init has run. Init also sets up the ratio adjuster.
 */
using System;
using UnityEngine;


public class PauseSceneManager : MonoBehaviour
{
    [SerializeField] SceneRatioAdjuster ratioAdjuster;

    private IPauseSceneDirector director;

    public static Action<PauseSceneManager> OnEnter = (a) => { };

    private void Start()
    {
        OnEnter.Invoke(this);
    }

    public void Init(IPauseSceneDirector director)
    {
        this.director = director;
        ratioAdjuster.Init();
    }

    public void Unpause()
    {
        director.ContinueGame();
    }

    public void Abort()
    {
        director.LoadMainScreen();
    }
}
