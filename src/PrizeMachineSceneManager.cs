/*
 * On Start it announces itself through the static OnEnter hook; Init passes the director to the
 * prize machine controller.
 */
using System;
using UnityEngine;

public class PrizeMachineSceneManager : MonoBehaviour
{
    [SerializeField] private PrizeMachineController prizeMachineController;

    public static Action<PrizeMachineSceneManager> OnEnter = (a) => { };

    private void Start()
    {
        OnEnter.Invoke(this);
    }

    public void Init(IPrizeMachineSceneDirector director)
    {
        prizeMachineController.Init(director);
    }
}
