/*
 * Shifts one background layer horizontally against camera movement to fake depth. Each
 * OnCameraMoved call adds delta times (modifier - 1) to the pending move and applies it at once,
 * and Restart returns the layer to the world origin. It subscribes to player state changes only
 * while enabled.
 */
using UnityEngine;

public class LayerParallax : MonoBehaviour
{
    [SerializeField]
    private float modifier;

    private bool shallDoParallax;

    private Vector3 moveDelta = Vector3.zero;

    private void OnEnable()
    {
        PlayerStateManager.OnPlayerStateChanged += OnPlayerStateChanged;
    }

    private void OnDisable()
    {
        PlayerStateManager.OnPlayerStateChanged -= OnPlayerStateChanged;
    }

    public void Restart()
    {
        transform.position = Vector3.zero;
    }

    private void OnPlayerStateChanged(PlayerState previousState, PlayerState currentState, PlayerCommand command)
    {
    }

    private void MoveLayer()
    {
        if (moveDelta != Vector3.zero)
        {
            transform.position += moveDelta;
            moveDelta = Vector3.zero;
        }
    }

    public void OnCameraMoved(float delta)
    {
        // Example: modifier 0.5 and a camera move of 4 shift the layer by -2, while modifier 1
        // leaves it in place.
        moveDelta += delta * (modifier - 1) * Vector3.right;
        MoveLayer();
    }
}
