/// <summary>
/// Lets the options scene return to the main scene.
/// </summary>
public interface IOptionsSceneDirector {
	void BackToMainScene();
}
