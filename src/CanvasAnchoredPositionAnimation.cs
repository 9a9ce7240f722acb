/*
 * Moves a RectTransform's anchored position from its resting place plus offset back to that
 * resting place, with separate easing curves for x and y. Init captures the resting position, so
 * it must run while the object sits there and has a RectTransform. When the object is selected in
 * the editor, it draws the path and a marker at debugPhase.
 */
using UnityEngine;

public class CanvasAnchoredPositionAnimation : BaseCanvasAnimation {

    [SerializeField]
    private Vector2 offset;

    [SerializeField]
    private AnimationCurve xMove = new AnimationCurve(
                                    new Keyframe(0,0),
                                    new Keyframe(1,1));

    [SerializeField]
    private AnimationCurve yMove = new AnimationCurve(
                                    new Keyframe(0, 0),
                                    new Keyframe(1, 1));

    [Range(1,100), SerializeField]
    private int resolution = 10;

    [Header("DEBUG")]
    [Range(0,1), SerializeField]
    private float debugPhase;

    private RectTransform rectTransform;
    private Vector3 destinationPosition;
    private Vector3 startPosition;


    public override void Init() {
        rectTransform = GetComponent<RectTransform>();
        destinationPosition = rectTransform.anchoredPosition;
        // Example: resting at (50, 100) with an offset of (0, -200) gives a start of (50, -100),
        // so the element slides up into place.
        startPosition = destinationPosition + (Vector3)offset;

        base.Init();
    }

    public void CopyCurveFromXtoY() {
        yMove.keys = xMove.keys;
    }

    public void CopyCurveFromYtoX() {
        xMove.keys = yMove.keys;
    }

    protected override void Calculate(float phase) {
        if (rectTransform == null) {
            Debug.LogError("Animation is not initialized or rect " +
                "transform was not available. Initialization need to be " +
                "done when object is active in hierarchy.");
        }

        rectTransform.anchoredPosition = Evaluate(startPosition,
                                                  destinationPosition,
                                                  phase);
    }

    private Vector3 Evaluate(Vector3 from, Vector3 to, float phase) {
        Vector3 evaluatedPos = Vector3.zero;
        // LerpUnclamped lets curve values outside 0..1 overshoot the endpoints; z always stays at
        // the destination's z.
        evaluatedPos.x = Mathf.LerpUnclamped(from.x, to.x, xMove.Evaluate(phase));
        evaluatedPos.y = Mathf.LerpUnclamped(from.y, to.y, yMove.Evaluate(phase));
        evaluatedPos.z = to.z;

        return evaluatedPos;
    }

    private void OnDrawGizmosSelected() {
        Canvas canvas = GetComponentInParent<Canvas>();

        Gizmos.color = Color.yellow;

        // The gizmo works in world space, so the offset is scaled by the canvas's x scale and the
        // current position is used as the destination.
        Vector3 _startPos = this.transform.position +
                            (Vector3)offset * canvas.transform.localScale.x;
        Vector3 _destinationPos = this.transform.position;

        // Draws the path as resolution straight segments; with a resolution of 10, each segment
        // spans 0.1 of phase.
        for (int i = 0; i < resolution; i++) {
            Vector3 _from = Evaluate(_startPos,
                                     _destinationPos,
                                     (float)i / resolution);
            Vector3 _to = Evaluate(_startPos,
                                   _destinationPos,
                                   (float)(i + 1) / resolution);

            Gizmos.DrawLine(_from, _to);
        }

        Vector3 debugPos = Evaluate(_startPos,
                                    _destinationPos,
                                    debugPhase);
        Gizmos.DrawSphere(debugPos, 10 * canvas.transform.localScale.x);
    }
}
