/*
 * Holds one sprite font's stored settings: letter sprites, prefabs for letter and outline images,
 * spacing, scale, reference glyph size, highlight colour and slant values. The text renderer reads
 * them through getters and calls GetLetterSprites for each character.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class CustomFontDefinition : ScriptableObject
{		
	[SerializeField] List<Sprite> sprites;

	[SerializeField] GameObject letterPrefab;
	[SerializeField] GameObject outlinePrefab;	
	[SerializeField] bool isOutline;

	/// <summary>
	/// Spacing values are multiplied by the text's fontSize during layout.
	/// </summary>
	[SerializeField] float spaceOffset = 30f;
	[SerializeField] float dynamicSpacing = 10f;
	[SerializeField] float staticSpacing = 3f;

	[SerializeField] float fontDefaultScale = 0.1f;

	[SerializeField] float refWidth = 47f;
	[SerializeField] float refHeight = 64f;

	[SerializeField] Color highlightColor = Color.black;
	[SerializeField] public float yUpFactor;
	[SerializeField] public Vector2 lean = Vector2.zero;

	/// <summary>
	/// Returns null when no letter sprite matches, and the renderer then skips the character,
	/// spaces included.
	/// </summary>
	public CustomFontText.LetterSprites GetLetterSprites(char letter) {
		string letterToFind = letter.ToString();

		// These punctuation marks are searched under fixed sprite names instead of the character
		// itself.
		if (letterToFind == "!") letterToFind = "wykrzyknik";
		if (letterToFind == ":") letterToFind = "dwukropek";
		if (letterToFind == "/") letterToFind = "slash";
		if (letterToFind == "?") letterToFind = "pytajnik";
		if (letterToFind == "-") letterToFind = "myslnik";

		Sprite letterSprite = sprites.Find(x => x.name == letterToFind);
		// Falls back to the upper-case name, so 'a' finds a sprite named 'A' when no lower-case
		// one exists; the outline search uses whichever name was tried last.
		if (letterSprite == null) {
			letterToFind = letterToFind.ToUpper();
			letterSprite = sprites.Find(x => x.name == letterToFind);
		}
		// The outline may be missing, in which case it is null but the letter is still returned.
		Sprite outlineSprite = sprites.Find(x => x.name == "out_" + letterToFind);

		if (letterSprite == null) return null;

		return new CustomFontText.LetterSprites() {
			letter = letterSprite,
			outline = outlineSprite
		};
	}

	public GameObject GetLetterPrefab() {
		return this.letterPrefab;
	}

	public GameObject GetOutlinePrefab() {
		return this.outlinePrefab;
	}

	public float GetSpaceOffset() {
		return this.spaceOffset;
	}

	public float GetDynamicSpacing() {
		return this.dynamicSpacing;
	}

	public float GetStaticSpacing() {
		return this.staticSpacing;
	}

	public float GetFontDefaultScale() {
		return this.fontDefaultScale;
	}

	public float GetRefWidth() {
		return this.refWidth;
	}

	public float GetRefHeight() {
		return this.refHeight;
	}

	public bool GetIsOutline() {
		return this.isOutline;
	}

	public Color GetHighlightColor() {
		return this.highlightColor;
	}

	public float GetYUpFactor() {
		return this.yUpFactor;
	}

	public Vector2 GetLean() {
		return this.lean;
	}
}
