/*
 * Steps through characters one at a time or jumps to a CharacterType, and reports whether the
 * first or the last one is reached.
 */
using UnityEngine;

public interface ScrollNavigation{
	void Next();
	void Previous();
	void ScrollTo( CharacterType type );
	bool IsLastCharacter();
	bool IsFirstCharacter();
}
