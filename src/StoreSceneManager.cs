/*
 * On Start it announces itself through the static OnEnter hook; Init passes the director to the
 * store controller.
 */
using System;
using UnityEngine;

public class StoreSceneManager : MonoBehaviour
{
    [SerializeField] private StoreController storeController;

    public static Action<StoreSceneManager> OnEnter = (a) => { };

    private void Start()
    {
        OnEnter.Invoke(this);
    }

    public void Init(IStoreSceneDirector director)
    {
        storeController.Init(director);
    }
}
