/*
 * Simpler follow camera updated in LateUpdate, which keeps the offset from the target it had at
 * Init. The dunk factor, which decays toward 0 outside DunkStart, pulls the horizontal offset
 * toward -0.75 while y stays locked to the start height. Init must run before the first
 * LateUpdate.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    [SerializeField]
    private bool lock_Y = true;

    private Transform target;
    private Vector3 offsetFromTarget;
    private Vector3 startPosition;
    private float xDefaultOffset;
    private float offsetFactor;
    private PlayerMoveManager.GetDunkFactorDelegate getDunkFactor;
    private PlayerStateManager.GetCurrentStateDelegate getCurrentPlayerState;

    public void Init(Transform target,
        PlayerMoveManager.GetDunkFactorDelegate getDunkFactorCallback, PlayerStateManager.GetCurrentStateDelegate getCurrentStateCallback)
    {
        this.target = target;
        getDunkFactor = getDunkFactorCallback;
        getCurrentPlayerState = getCurrentStateCallback;
        offsetFromTarget = transform.position - target.position;
        startPosition = transform.position;
        xDefaultOffset = offsetFromTarget.x;
    }

    public void Restart()
    {
        transform.position = startPosition;
        offsetFactor = 0f;
    }

    void LateUpdate () {

        if (getCurrentPlayerState.Invoke() == PlayerState.DunkStart) {
            offsetFactor = getDunkFactor.Invoke(target.position);
        } else {
            // Decays at 2 × deltaTime per frame, half the rate CameraController uses.
            offsetFactor = Mathf.Lerp(offsetFactor, 0f, Time.deltaTime * 2f);  
        }

        if (lock_Y) 
        {
            transform.position = (target.position + offsetFromTarget).ChangeY(startPosition.y);
            // With a default x offset of 2 and factor 0.5, the offset becomes 2 + (−0.75 − 2) ×
            // 0.5 = 0.625.
            transform.position = transform.position.ChangeX(target.position.x +
                Mathf.Lerp(xDefaultOffset, -0.75f, offsetFactor));
        }
        else 
        {
            transform.position = target.position + offsetFromTarget;
        }
    }
}
