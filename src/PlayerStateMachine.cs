/*
 * Maps a current player state and a command to the next state through a fixed table of allowed
 * moves. GetNext only looks a move up, while MoveNext also stores the result as CurrentState. Any
 * pair not in the table throws, and no entry starts from RagDoll, so once there the machine stays
 * until it is replaced.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Simple player state machine.
/// </summary>
public class PlayerStateMachine 
{
    /// <summary>
    /// Keys are (state, command) pairs; each lookup builds a new StateTransition, so it relies on
    /// that class's value-based Equals and GetHashCode.
    /// </summary>
    private Dictionary<StateTransition, PlayerState> transitions;

    public PlayerStateMachine ()
    {
        // Every new machine starts in Idle, where StartRunning is the only command accepted.
        CurrentState = PlayerState.Idle;

        // Shared commands such as JumpDownFailed and HitGround from JumpUp, JumpLoop and AirTrick
        // are listed once per state; a duplicate key here would make the initializer throw when
        // the machine is built.
        transitions = new Dictionary<StateTransition, PlayerState>() 
        {
            { new StateTransition(PlayerState.Idle, PlayerCommand.StartRunning), PlayerState.RunBeforeTrick }, 

            { new StateTransition(PlayerState.Landing, PlayerCommand.LandingEnded), PlayerState.RunBeforeTrick }, 
            { new StateTransition(PlayerState.DunkLanding, PlayerCommand.LandingEnded), PlayerState.RunBeforeTrick }, 

            { new StateTransition(PlayerState.RunBeforeTrick, PlayerCommand.FireRunTrick), PlayerState.RunTrick }, 
            { new StateTransition(PlayerState.RunTrick, PlayerCommand.RunTrickEnded), PlayerState.RunAfterTrick }, 

            { new StateTransition(PlayerState.RunAfterTrick, PlayerCommand.FireFirstJump), PlayerState.FirstJump }, 
            { new StateTransition(PlayerState.RunTrick, PlayerCommand.FireFirstJump), PlayerState.FirstJump }, 
            { new StateTransition(PlayerState.RunBeforeTrick, PlayerCommand.FireFirstJump), PlayerState.FirstJump}, 

            { new StateTransition(PlayerState.FirstJump, PlayerCommand.FirstJumpSuccess), PlayerState.FirstJumpFallDown }, 
            { new StateTransition(PlayerState.FirstJump, PlayerCommand.FirstJumpEnded), PlayerState.JumpUp }, 
            { new StateTransition(PlayerState.FirstJumpFallDown, PlayerCommand.FirstJumpBounce), PlayerState.JumpUp }, 

            { new StateTransition(PlayerState.JumpDown, PlayerCommand.Bounce), PlayerState.JumpUp }, 

            { new StateTransition(PlayerState.JumpUp, PlayerCommand.FireAirTrick), PlayerState.AirTrick }, 
            { new StateTransition(PlayerState.JumpUp, PlayerCommand.FireJumpLoop), PlayerState.JumpLoop }, 

            { new StateTransition(PlayerState.AirTrick, PlayerCommand.AirTrickEnded), PlayerState.JumpLoop }, 

            { new StateTransition(PlayerState.JumpLoop, PlayerCommand.JumpDownSuccess), PlayerState.JumpDown }, 
            { new StateTransition(PlayerState.AirTrick, PlayerCommand.JumpDownSuccess), PlayerState.JumpDown }, 
            { new StateTransition(PlayerState.JumpUp, PlayerCommand.JumpDownSuccess), PlayerState.JumpDown }, 

            { new StateTransition(PlayerState.JumpDown, PlayerCommand.FireDunkStart), PlayerState.DunkStart },
                   
            { new StateTransition(PlayerState.DunkStart, PlayerCommand.DunkSuccess), PlayerState.DunkFinish },
            { new StateTransition(PlayerState.DunkStart, PlayerCommand.DunkStartLanding), PlayerState.DunkLanding },

            { new StateTransition(PlayerState.DunkFinish, PlayerCommand.FireLanding), PlayerState.Landing },
            { new StateTransition(PlayerState.DunkLanding, PlayerCommand.FireLanding), PlayerState.Landing },

            { new StateTransition(PlayerState.JumpUp, PlayerCommand.JumpDownFailed), PlayerState.RagDoll }, 
            { new StateTransition(PlayerState.AirTrick, PlayerCommand.JumpDownFailed), PlayerState.RagDoll }, 
            { new StateTransition(PlayerState.JumpLoop, PlayerCommand.JumpDownFailed), PlayerState.RagDoll }, 

            { new StateTransition(PlayerState.DunkStart, PlayerCommand.DunkFailed), PlayerState.RagDoll }, 
            { new StateTransition(PlayerState.DunkStart, PlayerCommand.DunkStartEnded), PlayerState.RagDoll }, 

            { new StateTransition(PlayerState.JumpUp, PlayerCommand.HitGround), PlayerState.RagDoll },
            { new StateTransition(PlayerState.AirTrick, PlayerCommand.HitGround), PlayerState.RagDoll },
            { new StateTransition(PlayerState.JumpLoop, PlayerCommand.HitGround), PlayerState.RagDoll },
            { new StateTransition(PlayerState.FirstJump, PlayerCommand.FirstJumpFailed), PlayerState.RagDoll },
        };
    }

    /// <summary>
    /// Only MoveNext changes it; it is the state the next command is checked against.
    /// </summary>
    public PlayerState CurrentState
    {
        get;
        private set;
    }

    public PlayerState GetNext(PlayerCommand playerCommand) 
    {
        StateTransition stateTransition = new StateTransition(CurrentState, playerCommand);
        PlayerState nextState;

        // Example: in Idle, FireFirstJump has no entry, so this throws with the message Invalid
        // transition: Idle -> FireFirstJump.
        if (!this.transitions.TryGetValue(stateTransition, out nextState))
            throw new Exception("Invalid transition: " + CurrentState + " -> " + playerCommand);

        return nextState;
    }

    public PlayerState MoveNext(PlayerCommand playerCommand)
    {
        // If GetNext throws, CurrentState is left as it was.
        CurrentState = GetNext(playerCommand);

        return CurrentState;
    }

    /// <summary>
    /// Immutable key pairing a state with a command.
    /// </summary>
    private class StateTransition
    {
        private readonly PlayerState CurrentState;
        private readonly PlayerCommand PlayerCommand;

        public StateTransition(PlayerState currentState, PlayerCommand playerCommand)
        {
            CurrentState = currentState;
            this.PlayerCommand = playerCommand;
        }

        public override int GetHashCode()
        {
            // Both fields feed the hash; pairs whose hashes collide are still told apart by
            // Equals.
            return 17 + 31 * CurrentState.GetHashCode() + 31 * this.PlayerCommand.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            StateTransition other = obj as StateTransition;

            // Returns false for null or any object of another type.
            return other != null && CurrentState == other.CurrentState && this.PlayerCommand == other.PlayerCommand;
        }
    }
}
