/*
 * Drives the game camera from the player and the current action object. In FixedUpdate it computes
 * x from the player state and dunk factor and y from either the action object or a buffered
 * target. It reports the horizontal step to the layer manager and holds z at -15. During a dunk
 * the orthographic size zooms between its original and dunk values. Init must run before the first
 * FixedUpdate, and Restart returns to the start pose.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private const float OFFSET_IN_RAGDOLL_WHEN_CAMERA_FREEZED = 1f;

    [SerializeField]
    private float dunkCameraSize;
    [SerializeField]
    private BoxCollider2D floorCollider;
    [SerializeField]
    private bool lock_Y = true;

    private PlayerTransform target;
    private Vector3 startPosition;
    private Vector3 defaultOffset;
    private float offsetFactor;
    private LayerManager layerManager;
    private Camera gameCamera;
    private float originalCameraSize;
    private PlayerMoveManager.GetDunkFactorDelegate getDunkFactor;
    private PlayerStateManager.GetCurrentStateDelegate getCurrentPlayerState;
    private CurrentActionObject curentActionObject;
    private float yBuf;
    private float maxCameraUpperEdge;
    private Transform leftPivot;
    private float floorYPosition;

    private float CurrentCameraUpperEdge
    {
        get { return transform.position.y + gameCamera.orthographicSize; }
    }

    public void Init(PlayerTransform target, LayerManager layerManager, 
        PlayerMoveManager.GetDunkFactorDelegate getDunkFactorCallback, PlayerStateManager.GetCurrentStateDelegate getCurrentStateCallback,
        CurrentActionObject curentActionObject)
    {
        this.layerManager = layerManager;
        this.target = target;
        getDunkFactor = getDunkFactorCallback;
        getCurrentPlayerState = getCurrentStateCallback;
        gameCamera = GetComponent<Camera>();
        this.curentActionObject = curentActionObject;
        originalCameraSize = gameCamera.orthographicSize;

        defaultOffset = GetDefaultOffset();
        startPosition = transform.position;
        // The upper edge is fixed here using the original size and later serves as a ceiling for
        // the camera's top edge.
        maxCameraUpperEdge = transform.position.y + gameCamera.orthographicSize;

        // Floor y is the player's starting y minus half the floor collider height; Update
        // reapplies it every frame.
        floorYPosition = -floorCollider.size.y / 2.0f + target.position.y;

        //Left pivot
        GameObject camPivot = new GameObject("leftCamPivot");
        // The pivot sits at the viewport's bottom-left corner, 15 units deep, and is parented so
        // it moves with the camera.
        camPivot.transform.position = gameCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 15f));
        camPivot.transform.SetParent(gameCamera.transform);
        leftPivot = camPivot.transform;
    }

    public Transform GetLeftPivot()
    {
        return leftPivot; 
    }

    public void Restart()
    {
        transform.position = startPosition;
        yBuf = startPosition.y;
        offsetFactor = 0f;
        transform.position = transform.position.ChangeX(0f);
    }

    private void FixedUpdate()
    {    
        float prevCameraX = transform.position.x;

        Vector3 position;
        position.x = CalcCameraX();
        position.y = CalcCameraY();
        position.z = -15f;

        // The delta is the previous x minus the new x, so it is negative when the camera moves
        // right.
        layerManager.OnCameraMoved(prevCameraX - position.x);

        transform.position = position;
    }

    private void Update()
    {
        floorCollider.transform.position = floorCollider.transform.position.ChangeY(floorYPosition);
    }

    private float CalcCameraX()
    {
        // In state None the camera x is forced to 0.
        if (getCurrentPlayerState.Invoke() != PlayerState.None)
        {
            if (getCurrentPlayerState.Invoke() == PlayerState.DunkStart) 
            {
                offsetFactor = getDunkFactor.Invoke(target.position);
            } 
            else 
            {
                // Outside DunkStart the factor eases toward 0 at rate 4 × deltaTime. This also
                // lets the zoom relax back to the original size.
                offsetFactor = Mathf.Lerp(offsetFactor, 0f, Time.deltaTime * 4f);
            }    

            float cameraFollowSpeed = 12f;
            gameCamera.orthographicSize = Mathf.Lerp(originalCameraSize, dunkCameraSize, offsetFactor);

            if (getCurrentPlayerState.Invoke() != PlayerState.RagDoll)
            {       
                // SmoothStep with t = deltaTime × 12 covers only part of the gap each step; at
                // deltaTime 0.02, t is 0.24.
                return Mathf.SmoothStep(transform.position.x, target.position.x + defaultOffset.x, Time.deltaTime * cameraFollowSpeed);
            }
            else
            {
                return Mathf.SmoothStep(transform.position.x, target.position.x, Time.deltaTime * 4f);
            }
        }
        return 0f;
    }

    private float CalcCameraY() 
    {
        if (lock_Y) 
        {
            float newCameraPosition = curentActionObject.GetCurrentActionObject().transform.position.y;  
            // The exact type is compared, so only a plain BasketActionObject is followed; any
            // other current object makes the camera use the player's y.
            if (curentActionObject.GetCurrentActionObject().GetType() != typeof(BasketActionObject))
            {
                newCameraPosition = target.position.y;
            }
            // The clamped target runs from start y up to the y that keeps the top edge at the
            // fixed ceiling, and is then blended by the dunk factor. With start 0, ceiling 5, size
            // 3, a basket at 4 and factor 0.5, the target clamps to 2 and the result is 1.
            return Mathf.Lerp(startPosition.y, Mathf.Clamp(newCameraPosition, startPosition.y, maxCameraUpperEdge - gameCamera.orthographicSize), offsetFactor);
        }

        float yTarget = startPosition.y;

        float followSpeed = 6f * Time.deltaTime;

        if (getCurrentPlayerState.Invoke() == PlayerState.JumpDown) 
        {
            // While jumping down, the target sits 0.35 below start and is chased at 15 × deltaTime
            // instead of 6.
            yTarget = startPosition.y - 0.35f;
            followSpeed = 15f * Time.deltaTime;
        }

        yBuf = Mathf.Lerp(yBuf, yTarget, followSpeed);

        return yBuf;
    }

    private float GetUpperCameraEdgePositionFor(float yCameraPosition)
    {
        return yCameraPosition + gameCamera.orthographicSize;
    }

    private Vector3 GetDefaultOffset()
    {
        return transform.position - target.position;
    }
}
