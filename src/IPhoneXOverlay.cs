/*
 * Destroys its object on wake unless it is running in the editor with an iPhone X detected.
 */
using UnityEngine;

public class IPhoneXOverlay : MonoBehaviour {

    private void Awake() {
        if (!PlatformRecognition.IsEditor || !PlatformRecognition.IsIPhoneX) {
            Destroy(gameObject);
        }
    }
}
