/*
 * Reports the selected character both as a CharacterType and as its StoreCharacter visual.
 */
using UnityEngine;

public interface ISelectedCharacter{
	CharacterType SelectedCharacterType { get; }
	StoreCharacter SelectedCharacterVisual { get; }
}
