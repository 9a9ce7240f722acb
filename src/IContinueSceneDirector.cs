/// <summary>
/// Offers two scene actions: continue the game or load the main screen.
/// </summary>
public interface IContinueSceneDirector {
	void ContinueGame();
	void LoadMainScreen();
}
