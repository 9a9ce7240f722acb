/*
 * On Start it announces itself through the static OnEnter hook, so a listener can call Init, which
 * hands the director and session info to its controller.
 */
using System;
using UnityEngine;

public class ContinueSceneManager : MonoBehaviour
{
    [SerializeField] private ContinueSceneController continueSceneController;

    public static Action<ContinueSceneManager> OnEnter = (a) => { };

    private void Start()
    {
        OnEnter.Invoke(this);
    }

    public void Init(IContinueSceneDirector director, ISessionInfo sessionInfo)
    {
        continueSceneController.Init(director, sessionInfo);
    }
}
