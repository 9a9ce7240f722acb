using UnityEngine;
using System;

public class PlayerCrash
{
  private Action onPlayerCrash;

  public PlayerCrash(Action onPlayerCrashCallback)
  {
    onPlayerCrash = onPlayerCrashCallback;
    PlayerStateManager.OnPlayerStateChanged += OnStateChanged;
  }

  ~PlayerCrash()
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
