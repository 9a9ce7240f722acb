/*
 * Resolves the colour a character shows in each colour slot from palettes set in the inspector.
 * GetCurrentColor reads the player's stored index for the slot from PlayerData. GetColor swaps a
 * missing or out-of-range index for the character's default and writes it back. GetColorsPallete
 * picks the palette: the human skin palette for the body slot of flagged characters, otherwise the
 * shared palette. Instance is set only once Init runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CharacterColorsDB : DBClass {

	/// <summary>
	/// Index value meaning the player has never picked a colour for a slot; GetColor handles it the
	/// same way as any out-of-range index.
	/// </summary>
	public const int COLOR_IS_NOT_SETUP=-1;

	public static CharacterColorsDB Instance;

	/// <summary>
	/// Per-character defaults; lookups take the first entry matching the character, so later
	/// duplicates are ignored.
	/// </summary>
	[SerializeField]
	private List<CharacterDefaultColors> charactersDefaultColors;

	[SerializeField]
	private List<Color> paletteColors;
    
	[SerializeField]
	private List<Color> humanSkinColorsPallete;

	public override void Init(){
		Instance = this;
	}

	public Color GetCurrentColor(CharacterType type, CharacterColors color){
		return GetColor (type , color , Singleton<PlayerData>.Instance.GetCharacterColorIndex(type , color));
	}

	/// <summary>
	/// Size of the palette the slot draws from, so valid indices run from 0 to this count minus
	/// one.
	/// </summary>
	public int GetColorsCount(CharacterType character , CharacterColors color){
		return GetColorsPallete (character, color).Count;
	}

	Color GetColor(CharacterType character ,CharacterColors color , int index ){
		List<Color> palette = GetColorsPallete (character,color);
			// Example: with 8 palette colours, a stored index of 9 or -1 is replaced by the
			// default (say 3). That default is saved, so later calls read 3 directly. It is saved
			// even when the palette turns out to be empty below.
			if(index==COLOR_IS_NOT_SETUP || index < 0 || index >= palette.Count) {
				index = GetDefaultColorIndex (character, color);
				Singleton<PlayerData>.Instance.SetCharacterColorIndex (character, color, index);
			}
			if(palette.Count>0){
				return palette[index].ChangeA(1);//Color info is with A=0
			}else{
				Debug.LogError("Colors are not setup for character :"+character);
				return Color.black;
			}
	}

	/// <summary>
	/// Unknown slots, and characters with no defaults entry, fall back to index 0.
	/// </summary>
	int GetDefaultColorIndex(CharacterType character,CharacterColors color){
		CharacterDefaultColors info = charactersDefaultColors.FirstOrDefault (x => x.character == character);
		if (info != null) {
			switch(color){
			case CharacterColors.BodyColor:
				return info.bodyColorIndex;
			case CharacterColors.Wear1Color:
				return info.wear1ColorIndex;
			case CharacterColors.Wear2Color:
				return info.wear2ColorIndex;
			default:
				return 0;
			}
		} else {
			Debug.LogError ("Colors are not setup for character :" + character);
			return 0;
		}
	}

	List<Color> GetColorsPallete(CharacterType type , CharacterColors color){
		CharacterDefaultColors info = charactersDefaultColors.FirstOrDefault (x => x.character == type);
		if (info != null && info.useHumanSkinColor && color == CharacterColors.BodyColor) {
			return humanSkinColorsPallete;
		} else {
			return paletteColors;
		}

	}

	[System.Serializable]
	class CharacterDefaultColors{
		public CharacterType character;

		public int bodyColorIndex;
		public int wear1ColorIndex;
		public int wear2ColorIndex;
		public bool useHumanSkinColor;
	}

}
