/*
 * Gives an Image its own copy of the stored material at Awake, then every frame highlights it
 * while the linked button is held and interactable, and grays it when not interactable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageFromButtonAdjuster : MonoBehaviour
{
	[SerializeField] ButtonWithStatesNoSounds button;

	ImageFromButtonAdjusterDefinition def;

	void Awake()
	{
		this.def = DBProvider.GetImageFromButtonAdjusterDefinition();
		var image = this.GetComponent<Image>();
		image.material = new Material(this.def.GetMaterial());
	}

	void OnDestroy()
	{
		Destroy(this.GetComponent<Image>().material);
	}

	void Update()
	{
		var material = this.GetComponent<Image>().material;
		material.SetColor("_HighlightColor", button.IsInteractable() && button.IsHighlight ? def.GetHighlightColor() : Color.black);
		material.SetFloat("_Grayscale", button.IsInteractable() ? 0 : def.GetGrayscaleFactor());
	}
}
