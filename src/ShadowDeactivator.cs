/*
 * Turns off shadows when the player touches this object: on a 2D collision with anything on the
 * "Player" layer, it plays the non-looping "ShadowOff" animation on track 0 and deactivates every
 * shadow object passed to Init. Init must run before any collision, since the handler uses the
 * stored skeleton.
 */
using Spine.Unity;
using UnityEngine;

public class ShadowDeactivator : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimation;
    private GameObject[] shadows;

    public void Init(SkeletonAnimation skeletonAnimation, GameObject[] shadows)
    {
        this.skeletonAnimation = skeletonAnimation;
        this.shadows = shadows;

        // A null array is swapped for an empty one, so the collision loop simply does nothing when
        // there are no shadows.
        if(this.shadows == null)
        {
            this.shadows = new GameObject[0];
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            skeletonAnimation.state.SetAnimation(0, "ShadowOff", false);
            foreach (var shadow in shadows)
            {
                shadow.SetActive(false);
            }
        }
    }
}
