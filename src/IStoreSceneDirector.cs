/// <summary>
/// Lets the store scene return to the main scene or open the prize machine.
/// </summary>
public interface IStoreSceneDirector {
	void BackToMainScene();
	void OpenPrizeMachine();
}
