/// <summary>
/// Receives a callback for a player tap.
/// </summary>
public interface PlayerInputListener{
	void OnPlayerTap();
}
