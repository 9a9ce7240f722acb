/*
 * Listens to the static player state event and calls the constructor's crash callback whenever the
 * new state is RagDoll; Dispose detaches the listener.
 */
using UnityEngine;
using System;

public class PlayerCrash : IDisposable
{
  private Action onPlayerCrash;

  public PlayerCrash(Action onPlayerCrashCallback)
  {
    onPlayerCrash = onPlayerCrashCallback;
    PlayerStateManager.OnPlayerStateChanged += OnStateChanged;
  }

  public void Dispose()
  {
    PlayerStateManager.OnPlayerStateChanged -= OnStateChanged;
  }


  private void OnStateChanged(PlayerState previousState, PlayerState currentState, PlayerCommand command)
  {
    if (currentState == PlayerState.RagDoll)
    {
      onPlayerCrash();
    }
  }
}
