/// <summary>
/// Wraps a PlayerStateMachine and announces state changes through a static event that starts as an
/// empty handler, so it can be invoked without a null check. MoveNextState raises the event only
/// when the state actually changes. Restart, also run by the constructor, swaps in a new machine
/// and reports None to Idle with RestartMachine.
/// </summary>
public class PlayerStateManager 
{
    public delegate PlayerState GetCurrentStateDelegate ();
    public delegate void PlayerStateChangedDelegate(PlayerState previousState, PlayerState currentState, PlayerCommand command);

    public static PlayerStateChangedDelegate OnPlayerStateChanged = ( PlayerState previousState, PlayerState currentState, PlayerCommand command) => {};

    private PlayerStateMachine stateMachine;

    public PlayerStateManager ()
    {
        Restart ();
    }

    public PlayerState GetCurrentState ()
    {
        return stateMachine.CurrentState;
    }

    public PlayerState GetNextState (PlayerCommand command)
    {
        return stateMachine.GetNext (command);
    }

    public PlayerState MoveNextState (PlayerCommand command)
    {
        PlayerState previousState = GetCurrentState ();
        stateMachine.MoveNext (command);

        if (previousState != GetCurrentState ())
        {
            OnPlayerStateChanged (previousState, GetCurrentState(), command);
        }

        return GetCurrentState ();
    }

    public void Restart ()
    {
        stateMachine = new PlayerStateMachine ();
        OnPlayerStateChanged (PlayerState.None, PlayerState.Idle, PlayerCommand.RestartMachine);
    }
}
