/*
 * Plays the upper menu's enter and exit canvas animations and calls back whoever called Exit once
 * the exit animation ends. Init must run first so the end event is hooked, and only the latest
 * exit callback is kept.
 */
using System;

using UnityEngine;

public class MainSceneUpperMenuAnimation : MonoBehaviour
{
    [SerializeField]
    private BaseCanvasAnimation enterAnimation;

    [SerializeField]
    private BaseCanvasAnimation exitAnimation;

    private Action onExitAnimationEnd;

    public void Init()
    {
        exitAnimation.OnAnimationEnd += OnExitAnimationEnd;
    }

    public void Exit(Action onExitAnimationEnd)
    {
        exitAnimation.Init();
        enterAnimation.InvokeChildsAnimation = false;
        this.onExitAnimationEnd = onExitAnimationEnd;
        exitAnimation.StartAnimation();
    }

    public void Enter()
    {
        enterAnimation.StartAnimation();
    }

    private void OnExitAnimationEnd()
    {
        onExitAnimationEnd();
    }
}
