/*
 * Builds a line of text from per-character sprite images placed under two child containers, one
 * for outlines and one for letters, each image with its own material copy. Refresh reloads the
 * font definition asset, replaces all children, clears the letter list and lays out textValue
 * again; Awake calls it once, and Update calls it every frame outside play mode. Update also
 * refreshes a scale value on the materials when the world scale changes, and copies the linked
 * button's pressed and disabled state into highlight and grayscale settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CustomFontText : MonoBehaviour {

	public enum CustomFontType {
		Font1,
		Font2
	}
	public enum TextAlignement {
		Center,
		Left,
		Right
	}

	[Serializable]
	public class LetterSprites {
		public char letterValue;
		public Sprite letter;
		public Sprite outline;
	}

	/// <summary>
	/// Pairs a letter image with its outline image so both move together; outline stays null when
	/// the font has no outlines or the character no outline sprite.
	/// </summary>
	public class SpawnedLetter {
		public Image letter;
		public Image outline;

		public void SetPosition(Vector2 position) {
			this.letter.transform.localPosition = position;
			if (this.outline != null) {
				this.outline.transform.localPosition = position;
			}
		}

		public void Move(Vector3 offset) {
			this.letter.transform.localPosition += offset;
			if (this.outline != null) {
				this.outline.transform.localPosition += offset;
			}
		}

		/// <summary>
		/// Sizes come from the sprite's texture in pixels; layout divides them by the definition's
		/// reference size.
		/// </summary>
		public float GetLetterWidth() {
			return this.letter.sprite.texture.width;
		}

		public float GetLetterHeight() {
			return this.letter.sprite.texture.height;
		}
	}

	/// <summary>
	/// The debug flags take effect only while isDebugMode is on, which Awake turns off in play
	/// mode.
	/// </summary>
	[Serializable]
	public class CustomFontTextProperties {

		public bool isDebugMode = false;
		public string textValue = null;
		public CustomFontType fontType;
		public float fontSize = 20f;
		public Color topColor = Color.red;
		public Color botColor = Color.yellow;
		public Color outlineColor = Color.white;
		public TextAlignement align;
		public bool isGradient = false;
		public bool isOutline = true;
		public bool isLeaning = false;
		public bool debugIsHighlight = false;
		public bool debugIsGrayscale = false;
		public ButtonWithStates button = null;
		public bool isButton = false;
	}
	public CustomFontTextProperties prop;
	/// <summary>
	/// Recreated on every Refresh; the letters container is made the last sibling, so outlines draw
	/// behind letters.
	/// </summary>
	private Transform outlinesWaterfall;
	private Transform lettersWaterfall;
	private List<SpawnedLetter> spawnedLetters;
	public CustomFontDefinition def;

	/// <summary>
	/// World scale from the previous frame; a change triggers a new _ScaleCounter on all materials.
	/// </summary>
	private Vector3 lastScale = Vector3.one;

	void Awake() {
		if (Application.isPlaying) {
			prop.isDebugMode = false;
		}
		Refresh();
	}

	/// <summary>
	/// Loads the definition on first use, so layout calls work even before Refresh has assigned
	/// def.
	/// </summary>
	public CustomFontDefinition Def {
		get {
			if (def == null) {
				ReloadFontDefinition();
			}
			return def;
		}
	}

	void Update () {
		if (!Application.isPlaying) {
			Refresh();
		}
		Vector3 scale = transform.lossyScale;
		if (!Mathf.Approximately(lastScale.x, scale.x) || !Mathf.Approximately(lastScale.y, scale.y) || !Mathf.Approximately(lastScale.z, scale.z)) {
			SetScaleCounterAfterCreatedText();
		}
		
		lastScale = transform.lossyScale;

		RefeshButtonStates();
	}

	/// <summary>
	/// Debug mode overrides the button; without isButton nothing is changed, so materials keep
	/// their last state.
	/// </summary>
	void RefeshButtonStates() {
		if (prop.isDebugMode) {
			SetButtonState(prop.debugIsHighlight, prop.debugIsGrayscale);
			return;
		}

		if (prop.isButton) {
			if (prop.button != null) {
				// A non-interactable button turns the letters grayscale, and SetButtonState then
				// suppresses the highlight colour.
				SetButtonState(prop.button.IsHighlight, !prop.button.IsInteractable());
			} else {
				Debug.LogError("Missing Button Reference", this.gameObject);
				SetButtonState(false, false);				
			}
		}
	}

	public void ReloadFontDefinition() {
		if (prop == null) {
			prop = new CustomFontTextProperties();
		}
		this.def = DBProvider.GetCustomFontDefinition(prop.fontType);
	}

	public void Refresh() {

		var debug = false;

		if (!debug) {
			ReloadFontDefinition();
		
			// ClearLetters destroys the old letters with their material copies while they still
			// exist; the containers must exist before letters are spawned into them.
			ClearLetters();
			SpawnWaterfalls();

			if (prop.textValue != null) {
				DisplayText();
			}			
		}
	}
	public void SetHighlight(bool value) {
		prop.debugIsHighlight = value;
		Refresh();
	}

	/// <summary>
	/// Each letter is placed after the previous one by dynamicSpacing times the mean of both widths
	/// over refWidth, plus staticSpacing and pending space offsets, all times fontSize. Example
	/// with defaults (10, 3, refWidth 47, fontSize 20): the first letter gets x = 3 * 20 = 60, and
	/// a second 47-pixel letter gets (10 * 1 + 3) * 20 = 260 more.
	/// </summary>
	void DisplayText() {

		float deltaSpacing = 0f;
		Vector2 cummulativePosition = Vector3.zero;

		float lastWidth = 0;

		Vector2 totalTextLean = Vector2.zero;

		for (int i = 0; i < prop.textValue.Length; i++) {
			char c = prop.textValue[i];

			LetterSprites letterSprites = Def.GetLetterSprites(c);
			if (letterSprites != null) {
				SpawnedLetter spawnedLetter = SpawnLetter(letterSprites);

				float normalizedWidth = (lastWidth + spawnedLetter.GetLetterWidth()) / 2 / Def.GetRefWidth();				
				float dynamicSpacing = (i > 0) ? normalizedWidth : 0;
				float x = ((Def.GetDynamicSpacing() * dynamicSpacing) + Def.GetStaticSpacing() + deltaSpacing) * prop.fontSize;
				// When leaning, each step rises by yUpFactor times its horizontal step, so the
				// baseline slopes.
				float y = prop.isLeaning ? Def.GetYUpFactor() * x : 0;				

				Vector2 letterSpacing = new Vector2(x, y);
				Vector2 letterPos = cummulativePosition + letterSpacing;
				spawnedLetter.SetPosition(letterPos);

				deltaSpacing = 0;
				cummulativePosition = letterPos;
				lastWidth = spawnedLetter.GetLetterWidth();

				// Sum of all steps, including the first letter's offset from the origin, used as
				// the text's extent for alignment.
				totalTextLean += letterSpacing;

			} else {
				// Only a space adds spaceOffset to the next printed letter's step; one space with
				// default 30 and fontSize 20 adds 600 to x.
				if (c.Equals(' ')) {
					deltaSpacing += Def.GetSpaceOffset();
				}
			}
		}
		AlignText(totalTextLean);
	}

	/// <summary>
	/// Center shifts every letter back by half the summed step vector and Right by all of it, so
	/// slanted text moves diagonally; steps totalling (320, 0) move each letter by (-160, 0) when
	/// centred.
	/// </summary>
	void AlignText(Vector2 totalTextWidth) {
		if (prop.align != TextAlignement.Left) {
			Vector3 moveOffset = Vector3.zero;
			if (prop.align == TextAlignement.Center) {
				moveOffset = new Vector3(-totalTextWidth.x / 2, -totalTextWidth.y / 2, 0);
			}
			if (prop.align == TextAlignement.Right) {
				moveOffset = new Vector3(-totalTextWidth.x, -totalTextWidth.y, 0);
			}
			foreach (SpawnedLetter spawnedLetter in spawnedLetters)
			{
				spawnedLetter.Move(moveOffset);
			}
		}
	}

	float GetScale() {
		return prop.fontSize * Def.GetFontDefaultScale();
	}

	SpawnedLetter SpawnLetter(LetterSprites letterSprites) {
		// Each letter and outline gets its own material copy, so colour, lean and state settings
		// stay per letter.
		float scaleFactor = GetScale();

		SpawnedLetter spawnedLetter = new SpawnedLetter();
		spawnedLetters.Add(spawnedLetter);	

		spawnedLetter.letter = (Instantiate(Def.GetLetterPrefab(), lettersWaterfall) as GameObject).GetComponent<Image>();
		spawnedLetter.letter.sprite = letterSprites.letter;
		spawnedLetter.letter.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1);
		spawnedLetter.letter.material = new Material(spawnedLetter.letter.material);
		spawnedLetter.letter.color = spawnedLetter.letter.color.ChangeA(prop.topColor.a);
		spawnedLetter.letter.material.SetColor("_TopColor", prop.topColor);
		// Without gradient both shader colours are topColor, giving a flat colour.
		spawnedLetter.letter.material.SetColor("_BotColor", prop.isGradient ? prop.botColor : prop.topColor);
		spawnedLetter.letter.transform.localRotation = Quaternion.identity;		

		Vector2 lean = prop.isLeaning ? Def.GetLean() : Vector2.zero;
		// Lean is scaled by the sprite size over the reference glyph size, so a letter 128 pixels
		// high with refHeight 64 gets twice lean.x.
		spawnedLetter.letter.material.SetFloat("_LeanX", lean.x * (spawnedLetter.letter.sprite.texture.height / Def.GetRefHeight()));
		spawnedLetter.letter.material.SetFloat("_LeanY", lean.y * (spawnedLetter.letter.sprite.texture.width / Def.GetRefWidth()));

		if (def.GetIsOutline() && letterSprites.outline != null)
		{
			spawnedLetter.outline = (Instantiate(Def.GetOutlinePrefab(), outlinesWaterfall) as GameObject).GetComponent<Image>();
			spawnedLetter.outline.sprite = letterSprites.outline;
			// An outline texture 72 high around a 64-high letter gets 1.125 times the letter
			// scale.
			float outlineScaleFactor = scaleFactor * ((float)letterSprites.outline.texture.height / letterSprites.letter.texture.height);
			spawnedLetter.outline.transform.localScale = new Vector3(outlineScaleFactor, outlineScaleFactor, 1);
			spawnedLetter.outline.material = new Material(spawnedLetter.outline.material);
			spawnedLetter.outline.material.SetColor("_Color", prop.outlineColor);
			spawnedLetter.outline.transform.localRotation = Quaternion.identity;

			spawnedLetter.outline.material.SetFloat("_LeanX", lean.x * (spawnedLetter.outline.sprite.texture.height / Def.GetRefHeight()));
			spawnedLetter.outline.material.SetFloat("_LeanY", lean.y * (spawnedLetter.outline.sprite.texture.width / Def.GetRefWidth()));
		}
		// Runs once per letter, rewriting the scale value on every letter spawned so far.
		SetScaleCounterAfterCreatedText();
		return spawnedLetter;
	}

	/// <summary>
	/// The highlight colour is used only when pressed and not grayscale, black otherwise; outline
	/// materials are set only for letters that have an outline.
	/// </summary>
	void SetButtonState(bool isHighlight, bool isGrayscale) {
		
		foreach (var letter in spawnedLetters)
		{
			var hColor = !isGrayscale && isHighlight ? Def.GetHighlightColor() : Color.black;
			letter.letter.material.SetColor("_HighlightColor", hColor);

			var val = isGrayscale ? 1 : 0;
			letter.letter.material.SetFloat("_Grayscale", val);

			if (letter.outline != null) {
				letter.outline.material.SetColor("_HighlightColor", hColor);
				letter.outline.material.SetFloat("_Grayscale", val);
			}
		}
	}

	/// <summary>
	/// Divides the letter scale in world terms by the canvas's world scale; with no Canvas parent
	/// the divisor stays 1. Example: fontSize 20 and default scale 0.1 with equal object and canvas
	/// scales give 2.
	/// </summary>
	void SetScaleCounterAfterCreatedText() {
		float canvasScale = 1f;
		var c = GetComponentInParent<Canvas>();
		if (c != null) {
			var rt = c.GetComponent<RectTransform>();
			if (rt != null) {
				canvasScale = rt.lossyScale.x;
			}
		}
		float counter = (GetScale()*transform.lossyScale.x) / canvasScale;
		
		foreach (var letter in spawnedLetters)
		{
			letter.letter.material.SetFloat("_ScaleCounter", counter);
			if (letter.outline != null)
			letter.outline.material.SetFloat("_ScaleCounter", counter);
		}
	}

	/// <summary>
	/// Tolerates null entries and already destroyed images, and always leaves a new empty list.
	/// </summary>
	void ClearLetters() {
		
		if (spawnedLetters != null && spawnedLetters.Count > 0) {
			foreach (var letter in spawnedLetters) {
				if (letter != null) {
					if (letter.letter != null) {
						DestroyGameObject(letter.letter.material);
						DestroyGameObject(letter.letter.gameObject);
					}

					if (letter.outline != null) {
						DestroyGameObject(letter.outline.material);
						DestroyGameObject(letter.outline.gameObject);
					}
				}
			}
		}

		spawnedLetters = new List<SpawnedLetter>();
	}

	/// <summary>
	/// Play mode defers destruction to the end of the frame; edit mode needs DestroyImmediate.
	/// </summary>
	void DestroyGameObject(UnityEngine.Object target) {
		if (target != null) {
			if (Application.isPlaying) {
				Destroy(target);
			} else {
				DestroyImmediate(target);
			}
		}
	}

	/// <summary>
	/// Removes every child of this object, not only earlier containers.
	/// </summary>
	void SpawnWaterfalls() {
		List<GameObject> gameObjectsToKill = new List<GameObject>();

		// Children are collected first so destroying them does not change the collection being
		// iterated.
		foreach (Transform tInChildren in gameObject.transform)
		{
			gameObjectsToKill.Add(tInChildren.gameObject);
		}

		foreach (var gameObject in gameObjectsToKill)
		{
			DestroyGameObject(gameObject);
		}

		outlinesWaterfall = new GameObject().transform;
		outlinesWaterfall.gameObject.name = "OutlinesWaterfall";		
		outlinesWaterfall.SetParent(this.transform);
		outlinesWaterfall.localPosition = Vector3.zero;
		outlinesWaterfall.localScale = Vector3.one;

		lettersWaterfall = new GameObject().transform;
		lettersWaterfall.gameObject.name = "LettersWaterfall";
		lettersWaterfall.SetParent(this.transform);
		lettersWaterfall.localPosition = Vector3.zero;
		lettersWaterfall.localScale = Vector3.one;
		lettersWaterfall.SetAsLastSibling();

		// Outline images are still spawned when the per-text isOutline is off; only their
		// container is hidden.
		outlinesWaterfall.gameObject.SetActive(Def.GetIsOutline() && prop.isOutline);
	}
}
