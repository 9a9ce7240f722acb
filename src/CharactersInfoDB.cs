/*
 * Decides which characters the store shows and in what order, and groups characters by how they
 * are obtained. Init sets Instance and, when useRemoteOrder is on, replaces the inspector order
 * with the remote one if it parsed as valid. Characters priced in dunks stay hidden from the store
 * until every prize-machine character is unlocked. The prize-machine set is the scroll order minus
 * the like character, the GardaRen character, the default character and the dunk-priced ones.
 * Unlock state comes from PlayerData, so results change as the player unlocks characters.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CharactersInfoDB : DBClass {
    public const CharacterType DEFAULT_CHARACTER = CharacterType.Lion;
    [SerializeField]
    List<CharacterType> scrollOrder;

    [SerializeField]
    CharacterType characterForLike;

    [SerializeField]
    CharacterType gardaRenCharacter;

    [SerializeField]
    List<CharacterForDunks> charactersForTotalDunks;

    [SerializeField]
    bool useRemoteOrder = true;

    public static CharactersInfoDB Instance;

    public override void Init()
    {
        Instance = this;
        if (useRemoteOrder)
        {
            RemoteMascotsOrder remoteOrder = new RemoteMascotsOrder();
            if (remoteOrder.IsValid)
            {
                // The remote list replaces the order entirely, length included; a valid but empty
                // remote list leaves the store with no characters.
                scrollOrder = remoteOrder.Data;
            }
        }
    }

    public List<CharacterType> GetCharactersOrderInStore() {
        if (AreAllCharactersFromPrizeMachineUnlocked()) {
            // Returns the stored list itself, unlike the copy built in the branch below.
            return scrollOrder;
        } else {
            List<CharacterType> result = new List<CharacterType> (scrollOrder);
            foreach (CharacterForDunks info in charactersForTotalDunks) {
                // Remove drops only the first occurrence, so a character listed twice in the order
                // would still appear once.
                result.Remove (info.character);
            }
            return result;
        }
	}

	public CharacterType GetCharacterForLike(){
		return characterForLike;
	}

	public CharacterType GetGardaRenCharacter(){
		return gardaRenCharacter;
	}

	public List<CharacterType> GetCharactersForTotalDunks(){
		List<CharacterType> result = new List<CharacterType> ();
		foreach(CharacterForDunks info in charactersForTotalDunks){
			result.Add(info.character);
		}
		return result;
	}

	public int GetCharacterPriceInDunksFor(CharacterType character){
		CharacterForDunks info = charactersForTotalDunks.FirstOrDefault (x => x.character == character);
		if (info != null) {
			return info.neededDunks;
		} else {
			// Zero for any character that is not priced in dunks.
			return 0;
		}
	}

	public List<CharacterType> GetCharacterAvailableInPrizeMachine(){
		List<CharacterType> result = new List<CharacterType>();
		foreach (CharacterType type in scrollOrder) {
			if (type != gardaRenCharacter && type != characterForLike
			  && type != DEFAULT_CHARACTER
			  && charactersForTotalDunks.FirstOrDefault (x => x.character == type) == null) {
				result.Add (type);
			}
		}
		return result;
	}

	/// <summary>
	/// Characters outside the prize-machine set are ignored; if that set is empty the result is
	/// true.
	/// </summary>
	public bool AreAllCharactersFromPrizeMachineUnlocked(){
		bool result = true;
		foreach (CharacterType type in scrollOrder) {
			if (type != gardaRenCharacter && type != characterForLike
				&& type != DEFAULT_CHARACTER
				&& charactersForTotalDunks.FirstOrDefault (x => x.character == type) == null) {
				result &= Singleton<PlayerData>.Instance.IsCharacterUnlocked (type);
			}
		}
		return result;
	}

	public bool AreAllCharactersUnlocked(){
		bool result = true;
		foreach (CharacterType type in scrollOrder) {
			// Unlike the prize-machine check, the default and dunk-priced characters count here;
			// only the like and GardaRen characters are skipped.
			if (type != gardaRenCharacter && type != characterForLike) {
				result &= Singleton<PlayerData>.Instance.IsCharacterUnlocked (type);
			}
		}
		return result;
	}

    public bool IsCharacterAvailable(CharacterType type) {
        // Depends on unlock state: a dunk-priced character counts as available only once all
        // prize-machine characters are unlocked.
        return GetCharactersOrderInStore().Exists(x=>x==type);
    }

    public int GetUnlockedCharactersCount() {
        int unlockedCharactersCounter = 0;
        // Counts entries of the scroll order, so characters missing from it are not counted and
        // repeated ones are counted each time.
        foreach (CharacterType type in scrollOrder) {
            if (Singleton<PlayerData>.Instance.IsCharacterUnlocked(type)) {
                unlockedCharactersCounter++;
            }
        }
        return unlockedCharactersCounter;
    }

    [System.Serializable]
	class CharacterForDunks{
		public CharacterType character;
		public int neededDunks;
	}
}
