/*
 * Base for the tutorial variants: Init stores the player input that subclasses toggle, and Run
 * shows the object and raises the shared static IsTutorial flag.
 */
using UnityEngine;

public abstract class Tutorial : MonoBehaviour
{
    public static bool IsTutorial { get; protected set; }

    protected PlayerInput playerInput;

    public virtual void Init(PlayerInput playerInput)
    {
        this.playerInput = playerInput;
    }

    public virtual void Run()
    {
        this.gameObject.SetActive(true);

        Tutorial.IsTutorial = true;
    }
}
