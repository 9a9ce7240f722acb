/*
 * Pooled UI message that sets its outlined text, parents itself to a canvas and animates scale and
 * position from curves over lifeTime seconds. It then passes itself to the removal callback given
 * in Init.
 */
using UnityEngine;
using System;
using System.Collections;

public class DunkMessage : MonoBehaviour, IEnviroObject
{
    [SerializeField]
    private AnimationCurveScaled scaleCurve;
    [SerializeField]
    private AnimationCurveScaled yMoveCurve;
    [SerializeField]
    private AnimationCurveScaled xMoveCurve;
    [SerializeField]
    private Vector2 positionOffset;
    [SerializeField]
    private CustomFontText outlinedText;

    private Canvas canvas;
    private Action<MonoBehaviour> deleteAndDestroyMessage;
    [SerializeField]
    private float lifeTime = 3;

    public void Init(Action<MonoBehaviour> deleteAndDestroyMessage)
    {
        this.deleteAndDestroyMessage = deleteAndDestroyMessage;
    }

    public void CustomInit(string messageText, Color topColor, Color botColor, float fontSize, Canvas canvas) 
    {
        outlinedText.prop.textValue = messageText;
        outlinedText.prop.topColor = topColor;
        outlinedText.prop.botColor = botColor;
        outlinedText.prop.fontSize = fontSize;
        outlinedText.Refresh();

        // The text overload only fills in the text properties; the canvas overload does the
        // placement and starts the animation.
        CustomInit(canvas);
    }

    public void CustomInit(Canvas canvas)
    {
        this.canvas = canvas;
        transform.parent = canvas.transform;
        // Becoming the first sibling draws the message behind the canvas's other children.
        transform.SetAsFirstSibling();
        StartCoroutine(LifeTimeCor());
    }

    private IEnumerator LifeTimeCor()
    {
        
        float phase = 0f;
        while (phase < 1f)
        {
            SetVisuals(phase);
            phase += Time.deltaTime / lifeTime;
            yield return null;
        }
        SetVisuals(1f);
        deleteAndDestroyMessage(this);
    }

    private void SetVisuals(float phase)
    {
        transform.localScale = scaleCurve.Evaluate(phase) * Vector3.one;
        // Offsets and curve values are fractions of the canvas size. On a canvas 1080 tall, an
        // offset of 0.2 plus a curve value of 0.1 gives 324 units up.
        transform.localPosition = (positionOffset.y + yMoveCurve.Evaluate(phase)) * Vector2.up * canvas.GetComponent<RectTransform>().sizeDelta.y + 
            (positionOffset.x + xMoveCurve.Evaluate(phase)) * Vector2.right * canvas.GetComponent<RectTransform>().sizeDelta.x;
        // After positioning, the world z is forced to 0.
        transform.position = transform.position.ChangeZ(0f);
    }
}
