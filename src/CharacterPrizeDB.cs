/*
 * Holds an inspector-set list of character prizes and returns one picked at random each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterPrizeDB : MonoBehaviour {
    [SerializeField]
    private List<CharacterPrize> characterPrizes;

    public CharacterPrize GetCharacterPrize() {
        return characterPrizes.RandomElement();
    }
}
