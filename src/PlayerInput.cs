/*
 * Forwards a left mouse button or Space press to OnPlayerTap on the listener given to Init, but
 * only while IsEnable is true and no block is active. After a FirstJumpEnded or FirstJumpBounce
 * command, taps are blocked for 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class PlayerInput : MonoBehaviour
{
  public bool IsEnable { get; set; }

  private PlayerInputListener inputListener;
  private bool internalBLock = false;

  public void Init(PlayerInputListener inputListener)
  {
    this.inputListener = inputListener;
    // Input starts disabled, and taps are ignored until some caller sets IsEnable.
    IsEnable = false;
    PlayerStateManager.OnPlayerStateChanged += OnStateChanged;
  }

  private void OnDestroy()
  {
    PlayerStateManager.OnPlayerStateChanged -= OnStateChanged;
  }

  private void Update()
  {
    if (IsEnable && !internalBLock)
    {
      if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
      {
        inputListener.OnPlayerTap();
      }
    }
  }

  private void OnStateChanged(PlayerState previousState, PlayerState currentState, PlayerCommand command)
  {
    if (command == PlayerCommand.FirstJumpEnded || command == PlayerCommand.FirstJumpBounce)
    {
      StartCoroutine(BlockInputFor(0.2f));
    }
  }

  private IEnumerator BlockInputFor(float time)
  {
    internalBLock = true;
    yield return CommonMethods.WaitForUnscaledSeconds(time);
    internalBLock = false;
  }
}
