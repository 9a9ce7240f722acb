/// <summary>
/// Lets the pause scene resume the game or load the main screen.
/// </summary>
public interface IPauseSceneDirector {
	void ContinueGame();
	void LoadMainScreen();
}
