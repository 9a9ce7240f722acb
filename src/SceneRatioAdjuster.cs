/*
 * Calls Refresh on each listed ratio adjuster; the list can be filled from the adjusters found in
 * the scene.
 */
using UnityEngine;

public class SceneRatioAdjuster : MonoBehaviour {

    [SerializeField]
    private RatioAdjuster[] adjusters;


    public void Init() {
        foreach (var item in adjusters) {
            item.Refresh();
        }
    }

    public void GetRatioAdjustersFromScene() {
        var adjusters = FindObjectsOfType<RatioAdjuster>();
        this.adjusters = adjusters;
    }

}
