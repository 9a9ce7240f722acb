/// <summary>
/// Lets the VIP explain scene go back to the main scene.
/// </summary>
public interface IVIPExplainSceneDirector {
	void BackToMainScene();
}
