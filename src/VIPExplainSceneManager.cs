/*
 * On Start it announces itself through the static OnEnter hook; Init passes the director to the
 * VIP explain controller.
 */
using System;
using UnityEngine;

public class VIPExplainSceneManager : MonoBehaviour
{
    [SerializeField] private VIPExplainController vipExplainController;

    public static Action<VIPExplainSceneManager> OnEnter = (a) => { };

    private void Start()
    {
        OnEnter.Invoke(this);
    }

    public void Init(IVIPExplainSceneDirector director)
    {
        vipExplainController.Init(director);
    }
}
