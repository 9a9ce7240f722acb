/*
 * Sets the x and y scale between two scales set in the inspector, using the portrait ratio factor,
 * with z fixed at 1.
 */
using UnityEngine;

public class RatioScalerNotUnifiedOld : RatioAdjuster {
    public Vector2 scale16_9 = Vector2.one;
    public Vector2 scale4_3 = Vector2.one;

    public override void Refresh() {
        Vector2 _newScale = Vector2.Lerp(scale16_9, scale4_3, CommonMethods.IsPortrait() ? CommonMethods.GetRatioFactor(false) : 0);

        transform.localScale = new Vector3(_newScale.x, _newScale.y, 1);
    }
}
