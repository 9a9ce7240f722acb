/*
 * Keeps the listed rigidbodies kinematic, each with a shadow deactivator attached, until the
 * player crashes, when physics is switched on. Init also stretches the in-air trampoline colliders
 * down to ground height.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class ActionObjectPhysic : MonoBehaviour
{
    [SerializeField]
    private List<Rigidbody2D> rigidbodies;
    [SerializeField]
    private List<Transform> boxCollidersFromTrampolinesInAir;
    [SerializeField]
    private GameObject[] shadows;

    SkeletonAnimation skeletonAnimation;

    public void Init(SkeletonAnimation skeletonAnimation, float groundPosition)
    {
        foreach (Rigidbody2D body in rigidbodies)
        {
            body.isKinematic = true;

            ShadowDeactivator shadowDeactivator = body.gameObject.AddComponent<ShadowDeactivator>();
            shadowDeactivator.Init(skeletonAnimation, shadows);
        }
        foreach(Transform trampoline in boxCollidersFromTrampolinesInAir)
        {
            // The value given for the Y scale is the height above ground less 0.05, e.g. y 2.5
            // over ground 0.5 gives 1.95.
            trampoline.transform.localScale = trampoline.transform.localScale
                .ChangeY(trampoline.transform.position.y - groundPosition - 0.05f);
        }
    }

    public void OnPlayerCrash()
    {
        foreach (Rigidbody2D body in rigidbodies)
        {
            body.isKinematic = false;
        }
    }
}
