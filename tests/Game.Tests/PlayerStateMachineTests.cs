/*
 * Checks PlayerStateMachine, which takes commands through MoveNext and returns the new state. One
 * test walks a full trick cycle that ends back at RunBeforeTrick. The other misses the dunk into
 * RagDoll and then sends a command that state forbids. That command must throw an Exception naming
 * both sides of the transition and leave CurrentState unchanged.
 */
using System;
using Xunit;

namespace Game.Tests
{
	public class PlayerStateMachineTests
	{
		[Fact]
		public void RunJumpBounceDunkAndLandGoesThroughTheStates()
		{
			var machine = new PlayerStateMachine();
			Assert.Equal(PlayerState.RunBeforeTrick, machine.MoveNext(PlayerCommand.StartRunning));
			Assert.Equal(PlayerState.FirstJump, machine.MoveNext(PlayerCommand.FireFirstJump));
			Assert.Equal(PlayerState.FirstJumpFallDown, machine.MoveNext(PlayerCommand.FirstJumpSuccess));
			Assert.Equal(PlayerState.JumpUp, machine.MoveNext(PlayerCommand.FirstJumpBounce));
			Assert.Equal(PlayerState.JumpDown, machine.MoveNext(PlayerCommand.JumpDownSuccess));
			Assert.Equal(PlayerState.DunkStart, machine.MoveNext(PlayerCommand.FireDunkStart));
			Assert.Equal(PlayerState.DunkFinish, machine.MoveNext(PlayerCommand.DunkSuccess));
			Assert.Equal(PlayerState.Landing, machine.MoveNext(PlayerCommand.FireLanding));
			// LandingEnded closes the loop, so the next trick starts from the same run state.
			Assert.Equal(PlayerState.RunBeforeTrick, machine.MoveNext(PlayerCommand.LandingEnded));
		}

		[Fact]
		public void AMissedDunkEndsInRagdollAndAnInvalidCommandThrows()
		{
			var machine = new PlayerStateMachine();
			machine.MoveNext(PlayerCommand.StartRunning);
			machine.MoveNext(PlayerCommand.FireFirstJump);
			// FirstJumpEnded skips the bounce branch taken in the first test, yet JumpDownSuccess
			// still leads on to the dunk.
			machine.MoveNext(PlayerCommand.FirstJumpEnded);
			machine.MoveNext(PlayerCommand.JumpDownSuccess);
			machine.MoveNext(PlayerCommand.FireDunkStart);
			Assert.Equal(PlayerState.RagDoll, machine.MoveNext(PlayerCommand.DunkStartEnded));
			var error = Assert.Throws<Exception>(() => machine.MoveNext(PlayerCommand.Bounce));
			Assert.Contains("Invalid transition: RagDoll -> Bounce", error.Message);
			// The rejected command leaves the machine in RagDoll.
			Assert.Equal(PlayerState.RagDoll, machine.CurrentState);
		}
	}
}
