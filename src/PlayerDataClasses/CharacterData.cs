/*
 * Saved state for one character: its type, an unlocked flag kept in an AntiHackInt as 1 or 0, and
 * three colour indices that start at -1. The class does its own ISerializable work under fixed key
 * names, so GetObjectData and the deserialization constructor must use the same keys. The
 * constructor reads entries in any order, and keys it does not know are logged and skipped.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Runtime.Serialization;

namespace PlayerDataClasses
{
    [Serializable]
    public class CharacterData : ISerializable
    {
        private const string TYPE = "type";
        private const string IS_UNLOCKED = "isUnlocked";
        private const string BODY_COLOR = "bodyColor_V2";
        private const string WEAR1_COLOR = "wear1Color_V2";
        private const string WEAR2_COLOR = "wear2Color_V2";

        public CharacterType type;
        public int bodyColorIndex;
        public int wear1ColorIndex;
        public int wear2ColorIndex;

        private AntiHackInt isUnlocked;

        public bool IsUnlocked
        {
            set
            {
                this.isUnlocked.p_value = value ? 1 : 0;
            }
            get
            {
                return this.isUnlocked.p_value == 1;
            }
        }

        public CharacterData(CharacterType type)
        {
            this.isUnlocked = new AntiHackInt();
            this.type = type;
            this.IsUnlocked = (type == CharacterType.Lion);
            this.InitColorArrays();
        }

        public CharacterData(SerializationInfo info, StreamingContext context)
        {
            // Defaults are set before reading, so a save lacking a key keeps a locked flag and -1
            // colours, and a missing type leaves the enum's zero value.
            this.isUnlocked = new AntiHackInt();
            this.InitColorArrays();
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;
                switch (entry.Name)
                {
                    case TYPE:
                        int value = (int)entry.Value;
                        // Values above the largest defined CharacterType fall back to Lion with a
                        // warning; e.g. if the largest were 9, a stored 12 would become Lion.
                        CharacterType lasCharacterType = Enum.GetValues(typeof(CharacterType)).Cast<CharacterType>().Last();
                        if (value <= (int)lasCharacterType)
                        {
                            this.type = (CharacterType)value;
                        }
                        else
                        {
                            this.type = CharacterType.Lion; // default
                            Debug.LogWarning("Error, Bad enum when parsing");
                        }
                        break;

                    case IS_UNLOCKED:
                        // Read through Convert.ToBoolean, so either a stored bool or a stored int
                        // works.
                        this.IsUnlocked = System.Convert.ToBoolean(entry.Value);
                        break;

                    case BODY_COLOR:
                        // Unboxing to int throws when the stored value has another type, and the
                        // exception leaves the constructor.
                        this.bodyColorIndex = (int)entry.Value;
                        break;

                    case WEAR1_COLOR:
                        this.wear1ColorIndex = (int)entry.Value;
                        break;

                    case WEAR2_COLOR:
                        this.wear2ColorIndex = (int)entry.Value;
                        break;

                    default:
                        Debug.LogWarning(GetType().Name + " Variable doesnt exists " + entry.Name + " , " + entry.Value);
                        break;
                }
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(TYPE, (int)this.type, typeof(int));
            // The flag is written as a plain bool, not as the AntiHackInt.
            info.AddValue(IS_UNLOCKED, System.Convert.ToBoolean(IsUnlocked), typeof(bool));
            info.AddValue(BODY_COLOR, this.bodyColorIndex, typeof(int));
            info.AddValue(WEAR1_COLOR, this.wear1ColorIndex, typeof(int));
            info.AddValue(WEAR2_COLOR, this.wear2ColorIndex, typeof(int));
        }

        public int GetBodyColorIndex()
        {
            return this.bodyColorIndex;
        }

        public int GetWear1ColorIndex()
        {
            return this.wear1ColorIndex;
        }

        public int GetWear2ColorIndex()
        {
            return this.wear2ColorIndex;
        }

        private void InitColorArrays()
        {
            // -1 marks a colour that was never chosen, and PlayerData returns it unchanged.
            this.bodyColorIndex = -1;
            this.wear1ColorIndex = -1;
            this.wear2ColorIndex = -1;
        }
    }
}
