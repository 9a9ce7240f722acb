/*
 * Grows the object's local scale from zero to the scale it had at Init, following the scale curve.
 */
using UnityEngine;

public class CanvasScaleAnimation : BaseCanvasAnimation {

    private Vector3 destinationScale;

    [SerializeField]
    private AnimationCurve scale = new AnimationCurve(
                                        new Keyframe(0,0), 
                                        new Keyframe(1,1));


    public override void Init() {
        // The target scale is captured once, so Init must run while the object is at full size.
        // Curve values above 1 scale past it unclamped.
        destinationScale = transform.localScale;

        base.Init();
    }
    
    protected override void Calculate(float phase) {
        transform.localScale = Vector3.LerpUnclamped(Vector3.zero,
                                                     destinationScale,
                                                     scale.Evaluate(phase));
    }
}
