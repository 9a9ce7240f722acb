/// <summary>
/// Lists player commands, many paired as a Fire command with a matching Ended command;
/// StartRunning, at 0, is the default value.
/// </summary>
public enum PlayerCommand{
	StartRunning, 
	FireRunTrick, RunTrickEnded,
	FireFirstJump, FirstJumpEnded, FireJumpLoop,
	FireAirTrick, AirTrickEnded, JumpDownSuccess, JumpDownFailed,
	Bounce,
	FireDunkStart, DunkStartEnded,
	FireLanding, LandingEnded, 
	DunkSuccess, DunkFailed,
	RestartMachine, HitGround, FirstJumpSuccess, FirstJumpFailed, 
	FirstJumpBounce, DunkStartLanding
}
