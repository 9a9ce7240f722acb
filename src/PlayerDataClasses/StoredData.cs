/*
 * Root object of the player's save: the character list, unlocked dunk ids, and the total score,
 * record score and coin count kept in AntiHackInt fields. Both constructors start from full
 * defaults, meaning every character, the default dunks and zero scores, and the deserialization
 * constructor overwrites only the keys it finds. The character array's elements are filled in
 * after that constructor, so PreserveCompability must be called once deserialization ends. It
 * moves the array into the list and adds any character type the save lacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.Serialization;

namespace PlayerDataClasses
{
    [Serializable]
    public class StoredData : ISerializable
    {
        private const string CHARACTERS_DATA = "charactersData";
        private const string UNLOCKED_DUNKS = "unlockedDunks";
        private const string TOTAL_SCORE = "totalScore";
        private const string RECORD_SCORE = "recordScore";
        private const string COINS_COUNT = "coinsCount";

        /// <summary>
        /// Setters are private, so callers change these lists in place, and the next save sees the
        /// change.
        /// </summary>
        public List<CharacterData> charactersData { get; private set; }
        public List<int> unlockedDunks { get; private set; }
        public int TotalScore {
            set
            {
                this.totalScore.p_value = value;
            }
            get
            {
                return this.totalScore.p_value;
            }
        }

        public int RecordScore
        {
            set
            {
                this.recordScore.p_value = value;
            }
            get
            {
                return this.recordScore.p_value;
            }
        }

        public int CoinsCount
        {
            set
            {
                this.coinsCount.p_value = value;
            }
            get
            {
                return this.coinsCount.p_value;
            }
        }

        private AntiHackInt totalScore;
        private AntiHackInt recordScore;
        private AntiHackInt coinsCount;
        private CharacterData[] charactersDataArray;

        public StoredData() : base()
        {
            InitVarWithDefault();
        }

        public StoredData(SerializationInfo info, StreamingContext context)
        {
            // Defaults come first, so keys missing from an older save keep their defaults; e.g. a
            // save without a coinsCount key leaves CoinsCount at 0.
            InitVarWithDefault();
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;
                switch (entry.Name)
                {
                    case CHARACTERS_DATA:
                        // Its elements are deserialized after this constructor: PreserveCompability copies them.
                        charactersDataArray = entry.Value as CharacterData[];
                        break;

                    case UNLOCKED_DUNKS:
                        // A saved array replaces the default dunks entirely, and a value that is
                        // not an int array makes ToList throw.
                        unlockedDunks = (entry.Value as int[]).ToList();
                        break;
                    case TOTAL_SCORE:
                        TotalScore = (int)entry.Value;
                        break;

                    case RECORD_SCORE:
                        RecordScore = (int)entry.Value;
                        break;

                    case COINS_COUNT:
                        CoinsCount = (int)entry.Value;
                        break;


                    default:
                        Debug.LogWarning(GetType().Name + " Variable doesnt exists " + entry.Name + " , " + entry.Value);
                        break;
                }
            }

        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Lists are written as arrays, which is the form the constructor reads back.
            info.AddValue(CHARACTERS_DATA, charactersData.ToArray(), typeof(CharacterData[]));
            info.AddValue(UNLOCKED_DUNKS, unlockedDunks.ToArray(), typeof(int[]));
            info.AddValue(TOTAL_SCORE, TotalScore, typeof(int));
            info.AddValue(RECORD_SCORE, RecordScore, typeof(int));
            info.AddValue(COINS_COUNT, CoinsCount, typeof(int));
        }

        public void PreserveCompability()
        {
            // When the save had no character key, the default list built in InitVarWithDefault is
            // kept.
            if (charactersDataArray != null)
                charactersData = charactersDataArray.ToList();
            // Collects each enum value that has no matching entry; e.g. a save made before a
            // character existed gets a fresh entry for it, locked unless it is Lion.
            List<CharacterType> missedCharacters = Enum.GetValues(typeof(CharacterType)).Cast<CharacterType>()
                .Where(characterEnum => !charactersData.Any(v => v.type == characterEnum)).ToList();

            missedCharacters.ForEach(
                missedCharacterEnum => 
                {
                    charactersData.Add(new CharacterData(missedCharacterEnum));
                }
            );
        }

        private void InitVarWithDefault()
        {
            this.totalScore = new AntiHackInt();
            this.recordScore = new AntiHackInt();
            this.coinsCount = new AntiHackInt();
            this.charactersData = new List<CharacterData>();
            foreach (CharacterType charType in Enum.GetValues(typeof(CharacterType)))
            {
               this.charactersData.Add(new CharacterData(charType));
            }
            unlockedDunks = new List<int>();

            // Default dunks come from TricksDB, so a new or reset save starts with them unlocked.
            List<DunkType> defaultDunsToAdd = TricksDB.defaultDunks.ToList();
            foreach (DunkType trickType in defaultDunsToAdd)
            {
                // add the default dunks
                unlockedDunks.Add((int)trickType);
            }

            // Set through the properties, so each AntiHackInt receives its value through p_value.
            this.TotalScore = 0;
            this.RecordScore = 0;
            this.CoinsCount = 0;
        }
    }
}
