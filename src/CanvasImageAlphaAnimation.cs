/*
 * Fades only the alpha of an Image's color between from and to along the fade curve, leaving its
 * RGB untouched.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CanvasImageAlphaAnimation : BaseCanvasAnimation {

    [SerializeField]
    private float from;
    [SerializeField]
    private float to;

    [SerializeField]
    private AnimationCurve fade = new AnimationCurve(
                                    new Keyframe(0, 0),
                                    new Keyframe(1, 1));

    private Image image;


    public override void Init() {
        image = GetComponent<Image>();

        base.Init();
    }

    protected override void Calculate(float phase) {
        if (image == null) {
            image = GetComponent<Image>();
        }

        if (image != null) {
            // Color is a struct, so it is copied, changed and assigned back. Mathf.Lerp clamps the
            // curve value to 0..1.
            Color color = image.color;
            color.a = Mathf.Lerp(from, to, fade.Evaluate(phase));
            image.color = color;
        }
    }
}
