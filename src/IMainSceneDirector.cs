/// <summary>
/// Declares four main-screen actions: start the game, open the store, options or the VIP explain
/// screen.
/// </summary>
public interface IMainSceneDirector {
	void StartGame();
	void OpenStore();
	void OpenOptions();
	void OpenVIPExplain();
}
