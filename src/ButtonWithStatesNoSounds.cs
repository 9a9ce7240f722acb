/*
 * Records whether a pointer is held on the button: set after the base press handling, cleared on
 * release, and read every frame by the text and image styling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonWithStatesNoSounds : Button
{
	private bool isHighlight = false;

	public bool IsHighlight {
		get {
			return this.isHighlight;
		}
	}

	public override void OnPointerDown (PointerEventData eventData)
	{
		base.OnPointerDown (eventData);
		isHighlight = true;
	}
	
	public override void OnPointerUp (PointerEventData eventData)
	{
		base.OnPointerUp (eventData);
		isHighlight = false;
	}
}
