/*
 * Drives one slot of the prize strip. Init sets the character and initialises the skin model,
 * while Refresh reskins only when the character changes, so per-frame calls with the same
 * character cost nothing; bounds supplies the slot width.
 */
using UnityEngine;
using Spine.Unity;

public class PrizeItemInteraction : MonoBehaviour {
    public RectTransform bounds;
    [SerializeField]
    private PlayerCharacterSkin characterModel;

    private CharacterType character;

    public void Init(CharacterType character) {
        this.character = character;
        characterModel.Init(this.character);
    }

    public void Refresh(CharacterType character) {
        if (this.character != character) {
            this.character = character;
            characterModel.SetSkin(this.character);
        }
    }
}
