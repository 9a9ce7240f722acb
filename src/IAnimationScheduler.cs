/// <summary>
/// Accepts a BaseCanvasAnimation together with the phase value it is registered under.
/// </summary>
public interface IAnimationScheduler{
	void Register( BaseCanvasAnimation toRegister, float onPhase );
}
