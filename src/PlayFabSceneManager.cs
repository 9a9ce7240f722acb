/*
 * On Start it announces itself through the static OnEnter hook, and Init stores the director. Both
 * load methods call the director's LoadGameFirstTime, one at once and one a frame later.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayFabSceneManager : MonoBehaviour
{
    private IPlayFabSceneDirector director;

    public static Action<PlayFabSceneManager> OnEnter = (a) => { };

    private void Start()
    {
        OnEnter.Invoke(this);
    }

    public void Init(IPlayFabSceneDirector director)
    {
        this.director = director;
    }

    public void LoadGameScene()
    {
        director.LoadGameFirstTime();
    }

    public void LoadGameSceneInNextFrame()
    {
        StartCoroutine(LoadSceneInNextFrameCor());
    }

    IEnumerator LoadSceneInNextFrameCor()
    {
        // Yielding 0 waits exactly one frame before loading.
        yield return 0;
        director.LoadGameFirstTime();
    }
}
