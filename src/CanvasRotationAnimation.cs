/*
 * Rotates the object about its local z axis from the from angle to the to angle, in degrees, along
 * the rotation curve.
 */
using UnityEngine;

public class CanvasRotationAnimation : BaseCanvasAnimation {

    [SerializeField]
    private float from;
    [SerializeField]
    private float to;

    private Vector3 destinationScale;

    [SerializeField]
    private AnimationCurve rotation = new AnimationCurve(
                                        new Keyframe(0,0),
                                        new Keyframe(1,1));

    public override void Init() {
        base.Init();
    }

    protected override void Calculate(float phase) {
        // The blend is unclamped, so curve overshoot rotates past to. Example: from 0, to 360 and
        // a curve value of 0.25 give 90 degrees.
        float _angle = Mathf.LerpUnclamped(from, to, rotation.Evaluate(phase));

        transform.localRotation = Quaternion.Euler(0, 0, _angle);
    }
}
