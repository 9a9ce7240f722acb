/*
 * Each frame, spins the object about the negative z axis by scaler times speedCurve degrees, with
 * the curve sampled over a repeating one-second cycle of unscaled time.
 */
using UnityEngine;

public class LoadingArrow : MonoBehaviour {

    [SerializeField]
    private float scaler;

    private float phase;

    [SerializeField]
    private AnimationCurve speedCurve = new AnimationCurve(
                                            new Keyframe(0, 0), 
                                            new Keyframe(1, 1));


    private void Update() {
        phase += Time.unscaledDeltaTime;

        transform.Rotate(
            -Vector3.forward,
            speedCurve.Evaluate(phase % 1)*scaler);
    }
}
