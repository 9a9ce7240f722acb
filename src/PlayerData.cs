/*
 * Holds the player's saved progress in one StoredData loaded on Awakened: coins, scores, character
 * unlocks and colours, and unlocked dunks. Every setter and unlock writes the whole object back at
 * once, serialized with BinaryFormatter, Base64-encoded and stored in
 * PlayerPrefsAdapter.GameDataEncoded. If loading throws for any reason, the data is reset to
 * defaults and saved, so storedData is set after Awakened. Getters only read the in-memory copy.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using PlayerDataClasses;

public class PlayerData : Singleton<PlayerData>
{
    private StoredData storedData;

    protected override void Awakened()
    {
        GetPlayerData();
    }

    public int GetCoinsCount()
    {
        return storedData.CoinsCount;
    }

    public int GetRecordScore()
    {
        return storedData.RecordScore;
    }

    public int GetTotalScore()
    {
        return storedData.TotalScore;
    }

    public bool IsCharacterUnlocked(CharacterType type)
    {
        // A null lookup counts as locked. After a load or reset every CharacterType has an entry,
        // because StoredData adds any missing ones.
        CharacterData characterData = storedData.charactersData.FirstOrDefault(x => x.type == type);
        return characterData != null ? characterData.IsUnlocked : false;
    }

    public int GetUnlockedCharactersCount()
    {
    return 
        storedData.charactersData.FindAll(x => 
        {
                return x.IsUnlocked;
            }).Count;
    }

    public int GetCharacterColorIndex(CharacterType type, CharacterColors color)
    {
        CharacterData characterData = storedData.charactersData.FirstOrDefault(x => x.type == type);
        // Returns 0 both when no entry exists and for an unknown colour kind, while an entry whose
        // colour was never chosen holds -1.
        if (characterData != null)
        {
            switch (color)
            {
                case CharacterColors.BodyColor:
                    return characterData.GetBodyColorIndex();

                case CharacterColors.Wear1Color:
                    return characterData.GetWear1ColorIndex();

                case CharacterColors.Wear2Color:
                    return characterData.GetWear2ColorIndex();

                default:
                    return 0;

            }
        }
        return 0;
    }

    public int GetUnlockedDunksCount()
    {
        return GetUnlockedDunks().Count;
    }

    public List<DunkType> GetUnlockedDunks()
    {
        // Stored ints are first limited to the enum's range, then TricksDB narrows them to the
        // dunks it offers.
        return TricksDB.Instance.GetOnlyAvailableDunks(GetUnlockedTricks<DunkType>(storedData.unlockedDunks));
    }

    /// <summary>
    /// Converts stored ints to enum values, dropping any that are not below the count of enum
    /// names; e.g. with five names, [0, 3, 7] yields [0, 3]. The check compares against the name
    /// count, not against the defined values.
    /// </summary>
    public static List<T> GetUnlockedTricks<T>(List<int> unlockedTricks) where T : struct, IConvertible
    {
        List<T> enams = new List<T>();
        int enumCount = Enum.GetNames(typeof(T)).Length;
        foreach (int dunk in unlockedTricks)
        {
            if (dunk < enumCount)
            {
                enams.Add((T)(object)dunk);
            }
        }
        return enams;
    }

    public bool IsDunkUnlocked(DunkType dunk)
    {
        return storedData.unlockedDunks.Contains((int)dunk);
    }

    public void Reset()
    {
        storedData = new StoredData();
        Save();
    }

    public void SetCoinsCount(int coins)
    {
        storedData.CoinsCount = coins;
        Save();
    }

    public void SetRecordScore(int record)
    {
        storedData.RecordScore = record;
        Save();
    }

    public void SetTotalScore(int totalScore)
    {
        storedData.TotalScore = totalScore;
        Save();
    }

    public void UnlockAllCharacters()
    {
        foreach (CharacterType charType in Enum.GetValues(typeof(CharacterType)))
        {
            Unlock(charType);
        }

        Save();
    }

    public void UnlockAllDunks()
    {
        foreach (DunkType trickType in Enum.GetValues(typeof(DunkType)))
        {
            Unlock(trickType);
        }
        Save();
    }

    public void Unlock(CharacterType type)
    {
        CharacterData characterData = storedData.charactersData.FirstOrDefault(x => x.type == type);
        characterData.IsUnlocked = true;
        Save();
    }

    public void Unlock(DunkType type)
    {
        // The Contains check keeps the list free of duplicates and skips the save when nothing
        // changes.
        if (!storedData.unlockedDunks.Contains((int)type))
        {
            storedData.unlockedDunks.Add((int)type);
            Save();
        }
    }

    public void SetCharacterColorIndex(CharacterType type, CharacterColors color, int colorIndex)
    {
        CharacterData characterData = storedData.charactersData.FirstOrDefault(x => x.type == type);
        // An unknown colour kind changes nothing but still saves.
        switch (color)
        {
            case CharacterColors.BodyColor:
                characterData.bodyColorIndex = colorIndex;
                break;

            case CharacterColors.Wear1Color:
                characterData.wear1ColorIndex = colorIndex;
                break;

            case CharacterColors.Wear2Color:
                characterData.wear2ColorIndex = colorIndex;
                break;
        }
        Save();
    }

    private void Save()
    {
        PlayerPrefsAdapter.GameDataEncoded = Serialize(storedData);
    }

    private void GetPlayerData()
    {
        try
        {
            // Every exception lands in the catch: bad Base64, a formatter error, or a stream that
            // is not a StoredData, which fails at PreserveCompability.
            storedData = Deserialize(PlayerPrefsAdapter.GameDataEncoded);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Cannot deserialize data " + e.Message);
            // Reset replaces the data with defaults and overwrites the stored string, so the
            // unreadable save is lost.
            Reset();
        }
    }

    private string Serialize(StoredData toSerialize)
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        string stream = null;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            binaryFormatter.Serialize(memoryStream, toSerialize);
            stream = Convert.ToBase64String(memoryStream.ToArray());
        }
        return stream;
    }

    private StoredData Deserialize(string baseEncodedStream)
    {
        StoredData storedData;
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        byte[] b = Convert.FromBase64String(baseEncodedStream);
        using (MemoryStream memoryStream = new MemoryStream(b))
        {
            storedData = binaryFormatter.Deserialize(memoryStream) as StoredData;
        }
        // Moves the character array into the list and fills in characters missing from older
        // saves. Without this call, charactersData would hold only the defaults.
        storedData.PreserveCompability();
        return storedData;
    }
}
