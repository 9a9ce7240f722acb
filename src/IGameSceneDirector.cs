/// <summary>
/// Splits main-scene loading into precaching, a precaching check and activation, and also loads the
/// continue scene.
/// </summary>
public interface IGameSceneDirector {
	void			PrecacheMainScene();
	void			ActivateMainScene();
	bool			IsMainScenePrecaching();
	void			LoadContinueScene();
}
