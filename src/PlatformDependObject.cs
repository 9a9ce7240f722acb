/*
 * Each time it is enabled, activates every object in androidObjects and deactivates every object
 * in iosObjects.
 */
using UnityEngine;

public class PlatformDependObject : MonoBehaviour {

    [SerializeField]
    private GameObject[] androidObjects;
    [SerializeField]
    private GameObject[] iosObjects;


    private void OnEnable() {
        SetState(androidObjects, true);
        SetState(iosObjects, false);
    }

    private void SetState(GameObject[] list, bool state) {
        foreach (var obj in list) {
            obj.SetActive(state);
        }
    }
}
