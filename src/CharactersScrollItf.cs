/// <summary>
/// Joins scroll navigation, the selected character and refreshable scrolling in one interface.
/// </summary>
public interface CharactersScrollItf : ScrollNavigation, ISelectedCharacter, RefreshableScroll
{
}
