/// <summary>
/// Lets the prize machine scene go back to the store.
/// </summary>
public interface IPrizeMachineSceneDirector {
	void BackToStore();
}
