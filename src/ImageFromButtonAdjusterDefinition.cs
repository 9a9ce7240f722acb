/*
 * Stored material and highlight colour that ImageFromButtonAdjuster copies and applies, plus a
 * grayscale factor exposed through a getter.
 */
using UnityEngine;

[CreateAssetMenu]
public class ImageFromButtonAdjusterDefinition : ScriptableObject {

	[SerializeField] Material material;
	[SerializeField] Color highlightColor = Color.black;
	[SerializeField] float grayscaleFactor = 1f;

	public Material GetMaterial() {
		return this.material;
	}

	public Color GetHighlightColor() {
		return this.highlightColor;
	}

	public float GetGrayscaleFactor() {
		return this.grayscaleFactor;
	}
}
