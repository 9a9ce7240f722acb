/*
 * Fades a Text's color alpha between from and to along the fade curve, keeping its RGB.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class CanvasTextAlphaAnimation : BaseCanvasAnimation {

    [SerializeField]
    private float from;
    [SerializeField]
    private float to;

    [SerializeField]
    private AnimationCurve fade = new AnimationCurve(
                                        new Keyframe(0,0),
                                        new Keyframe(1,1));

    private Text text;


    public override void Init() {
        text = GetComponent<Text>();

        base.Init();
    }

    protected override void Calculate(float phase) {
        if (text == null) {
            text = GetComponent<Text>();
        }

        if (text != null) {
            Color color = text.color;
            // Mathf.Lerp clamps the curve value, so overshoot holds at from or to. The Text is
            // fetched again if Init has not cached it.
            color.a = Mathf.Lerp(from, to, fade.Evaluate(phase));
            text.color = color;
        }
    }
}
