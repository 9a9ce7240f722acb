/*
 * Scales the object between its original scale and that scale combined with the uniform scale4_3
 * factor. It then refreshes the ImageLean and CustomFontText components on it and its children so
 * they follow the new scale.
 */
using UnityEngine;

public class RatioScaler : RatioAdjuster {
    
    [SerializeField]
    private float scale4_3 = 1;
    private Vector2 scale16_9 = Vector2.one;
    private bool initialised = false;

    private void Init() {
        // The original scale is captured on the first Refresh only, so repeated calls blend from
        // it instead of compounding.
        scale16_9 = transform.localScale;
        initialised = true;
    }
    
    public override void Refresh() {
        if (!initialised) Init();
        Vector2 _newScale = Vector2.Lerp(scale16_9, CommonMethods.Vector3Multiply(scale16_9, new Vector2(scale4_3, scale4_3)), CommonMethods.IsPortrait() ? CommonMethods.GetRatioFactor(false) : 0);

        transform.localScale = new Vector3(_newScale.x, _newScale.y, 1);

        RefreshLeaningObjects();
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
