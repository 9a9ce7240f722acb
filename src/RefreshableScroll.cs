/// <summary>
/// Exposes a single Refresh call for a scroll.
/// </summary>
public interface RefreshableScroll {
	void Refresh();
}
