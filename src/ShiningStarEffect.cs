/*
 * Pulses and spins the object by sampling scale and rotation curves with a phase that advances
 * with time, scaled by animSpeed, and pauses between pulses.
 */
using UnityEngine;

public class ShiningStarEffect : MonoBehaviour
{
    [SerializeField]
    private AnimationCurveScaled scaleCurve;

    [SerializeField]
    private AnimationCurveScaled rotationCurve;

    [SerializeField]
    private float animSpeed = 1;

    [SerializeField]
    private float spanBetween = 1;

    [SerializeField]
    private float delay;

    private float phase;

    private float startScale = 1;

    private void Awake()
    {
        startScale = transform.localScale.x;
        phase = -delay;
    }

    private void Update ()
    {
        phase += Time.deltaTime * animSpeed;

        if(phase > 1)
        {
            // Wraps the phase to about -spanBetween, which leaves a gap before the next pulse;
            // with speed 1 and span 1, a phase of 1.01 becomes -0.99. The starting phase of -delay
            // offsets the first pulse.
            phase -= 1 + spanBetween;
        }

        transform.localScale = Vector3.one * startScale * scaleCurve.Evaluate(phase);
        float rot = rotationCurve.Evaluate(phase);
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rot));
    }
}
