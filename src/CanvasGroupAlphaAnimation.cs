/*
 * Fades a CanvasGroup's alpha between from and to along the fade curve.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupAlphaAnimation : BaseCanvasAnimation {

    [SerializeField]
    private float from;
    [SerializeField]
    private float to;

    [SerializeField]
    private AnimationCurve fade = new AnimationCurve(
                                    new Keyframe(0,0),
                                    new Keyframe(1,1));

    private CanvasGroup canvasGroup;


    public override void Init() {
        canvasGroup = GetComponent<CanvasGroup>();

        base.Init();
    }

    protected override void Calculate(float phase) {
        if (canvasGroup == null) {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        if (canvasGroup != null) {
            // Mathf.Lerp clamps its factor, so curve values above 1 or below 0 hold alpha at to or
            // from. The component is fetched again if Init has not cached it.
            canvasGroup.alpha = Mathf.Lerp(from, to, fade.Evaluate(phase));
        }
    }
}
