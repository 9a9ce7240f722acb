/// <summary>
/// Lists player states in order, and the default value is Idle, not None, which comes last at 15.
/// </summary>
public enum PlayerState{
	Idle,
	RunBeforeTrick, RunTrick, RunAfterTrick, 
	FirstJump, FirstJumpFallDown,
	JumpUp, AirTrick, JumpLoop, JumpDown,
	DunkStart, DunkFinish, DunkLanding,
	Landing,
	RagDoll,
	None
}
