/*
 * Calls OnCollision on the RagdollController passed to Init whenever this object's 2D collider
 * starts touching something tagged trampoline or floor.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour
{
    private RagdollController target;

    public void Init(RagdollController target)
    {
        this.target = target;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "trampoline" || collision.gameObject.tag == "floor")
        {
            target.OnCollision();
        }
    }
}
