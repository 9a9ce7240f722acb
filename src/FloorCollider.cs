/*
 * Keeps the floor collider horizontally under the camera. It re-centres on the camera's x once a
 * second, and straight away on Restart; Init starts that loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CommonExtensions;

public class FloorCollider : MonoBehaviour {
    private Camera cam;
    public void Init(Camera cam) {
        this.cam = cam;
        StartCoroutine(PositionUpdaterCor());
    }

    public void Restart() {
        UpdatePosition();
    }

    private void UpdatePosition() {
        transform.position = transform.position.ChangeX(cam.transform.position.x);
    }

    private IEnumerator PositionUpdaterCor() {
        while (true) {
            yield return new WaitForSeconds(1f);
            // Waiting for the fixed-update point makes the move happen at a physics step rather
            // than mid-frame.
            yield return new WaitForFixedUpdate();
            UpdatePosition();
        }
    }
}
