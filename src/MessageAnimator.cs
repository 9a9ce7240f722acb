/*
 * On start, waits one second, then slides msgTr along local x following animCurve over the given
 * duration and finally snaps it back to the local origin.
 */
using System.Collections;

using UnityEngine;

public class MessageAnimator : MonoBehaviour
{
    public AnimationCurve animCurve;
    public Transform msgTr;

	void Start ()
    {
        StartCoroutine(AnimateMsgWithDuration(1));
    }

    private IEnumerator AnimateMsgWithDuration(float duration)
    {
        yield return new WaitForSeconds(1);

        float t = 0;

        while (t < 1)
        {
            // With duration 1, the curve is sampled from just above 0 up to at least 1 over about
            // one second of frames.
            t += Time.deltaTime / duration;
            msgTr.localPosition = Vector3.right * animCurve.Evaluate(t);

            yield return 0;
        }

        msgTr.localPosition = Vector3.zero;
    }
}
