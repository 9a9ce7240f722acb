/// <summary>
/// Exposes one action that loads the game for the first time.
/// </summary>
public interface IPlayFabSceneDirector {
	void LoadGameFirstTime();
}
