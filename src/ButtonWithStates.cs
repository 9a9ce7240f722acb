/*
 * Adds a menu click sound to the pressed-state tracking of the base button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonWithStates : ButtonWithStatesNoSounds
{
	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		Singleton<SoundManager>.Instance.PlayMenuClick();
	}
}
