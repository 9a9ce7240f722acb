/*
 * Applies one uniform scale to all three axes. In portrait it blends between scale16_9 and
 * scale4_3 by the ratio factor; otherwise it uses scale16_9.
 */
using UnityEngine;

public class RatioScalerOld : RatioAdjuster 
{
    public float scale16_9;
    public float scale4_3;

    public override void Refresh()
    {
        // Mathf.Lerp clamps the factor, so factors outside 0..1 give one of the two endpoints.
        float _newScale = Mathf.Lerp(scale16_9, 
                                     scale4_3, 
                                     CommonMethods.IsPortrait() ? CommonMethods.GetRatioFactor(false) : 0);
        transform.localScale = new Vector3(_newScale, _newScale, _newScale);
    }

    private void RefreshLeaningObjects() {
        var leans = GetComponentsInChildren<ImageLean>();
        foreach (var lean in leans) {
            lean.Refresh();
        }

        var fonts = GetComponentsInChildren<CustomFontText>();
        foreach (var font in fonts) {
            font.Refresh();
        }
    }
}
