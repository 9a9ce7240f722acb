/*
 * On Start it announces itself through the static OnEnter hook; Init passes the director to the
 * options controller.
 */
using System;
using UnityEngine;

public class OptionsSceneManager : MonoBehaviour
{
    [SerializeField] private OptionsController optionsController;

    public static Action<OptionsSceneManager> OnEnter = (a) => { };

    private void Start()
    {
        OnEnter.Invoke(this);
    }

    public void Init(IOptionsSceneDirector director)
    {
        optionsController.Init(director);
    }
}
