/*
 * Declares the Refresh method that scene code calls to adapt objects to the screen ratio, plus a
 * mover that places an object between two stored positions. In portrait the blend factor comes
 * from CommonMethods.GetRatioFactor(false); otherwise the 16:9 position is used.
 */
using UnityEngine;


public abstract class RatioAdjuster : MonoBehaviour {
    public abstract void Refresh();
}

public class RatioMover : RatioAdjuster {
    public Vector2 localPos16_9;
    public Vector2 localPos4_3;

    public bool local;
    public bool anchored;

    public override void Refresh() {
        if (local) {
            // Example: a factor of 0.5 between (0,0) and (0,100) gives (0,50). A Vector2 assigned
            // to a position sets z to 0, and local takes precedence over anchored.
            Vector2 _newPos = 
                Vector2.Lerp(localPos16_9, 
                             localPos4_3, 
                             CommonMethods.IsPortrait() ? CommonMethods.GetRatioFactor(false) : 0);
            transform.localPosition = _newPos;
        }
        else if (anchored)
        {
            RectTransform _rect = GetComponent<RectTransform>();
            Vector2 _newPos = 
                Vector2.Lerp(localPos16_9, 
                             localPos4_3, 
                             CommonMethods.IsPortrait() ? CommonMethods.GetRatioFactor(false) : 0);
            _rect.anchoredPosition = _newPos;
        }
        else {
            Vector2 _newPos = 
                Vector2.Lerp(localPos16_9, 
                             localPos4_3, 
                             CommonMethods.IsPortrait() ? CommonMethods.GetRatioFactor(false) : 0);
            transform.position = _newPos;
        }
    }
}
