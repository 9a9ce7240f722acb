/*
 * Works like RatioScaler with a per-axis scale4_3 and no child refresh. It blends x and y from the
 * scale seen at the first Refresh toward that scale combined with scale4_3, keeping z at 1.
 */
using UnityEngine;

public class RatioScalerNotUnified : RatioAdjuster {

    [SerializeField]
    private Vector2 scale4_3 = Vector2.one;
    private Vector2 scale16_9 = Vector2.one;
    private bool initialised = false;

    private void Init() {
        scale16_9 = transform.localScale;
        initialised = true;
    }
    
    public override void Refresh() {
        if (!initialised) Init();
        Vector2 _newScale = Vector2.Lerp(scale16_9, CommonMethods.Vector3Multiply(scale16_9, scale4_3), CommonMethods.IsPortrait() ? CommonMethods.GetRatioFactor(false) : 0);

        transform.localScale = new Vector3(_newScale.x, _newScale.y, 1);
    }
}
