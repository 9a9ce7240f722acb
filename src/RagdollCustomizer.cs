/*
 * Collects every Rigidbody2D under the ragdoll parent, inactive ones included, and Customize
 * switches them all to continuous collision detection.
 */
using UnityEngine;

public class RagdollCustomizer {

    Rigidbody2D[] rigidbodies;

    public RagdollCustomizer(Transform ragdollParent) {
        rigidbodies = ragdollParent.GetComponentsInChildren<Rigidbody2D>(true);
    }

    public void Customize() {
        foreach (Rigidbody2D body in rigidbodies) {
            body.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        }
    }
}
