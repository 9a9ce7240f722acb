/*
 * Holds a JSON TextAsset and an editable key/value list, and reads two variables through the
 * GoogleTagManagerPlugin singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoogleTagEditorMode : MonoBehaviour
{
    [System.Serializable]
    public class Value
    {
        public string key;
        public string value;
    }
    public TextAsset jsonFile;
    public List<Value> editorValues;

    public int GetAchievementFrequency()
    {
        string variableName = "AchievementFrequency";
        // Casting the long to int truncates any value outside the int range.
        return (int)Singleton<GoogleTagManagerPlugin>.Instance.GetLong(variableName);
    }

    public string GetVariation()
    {
        string variableName = "siema";
        return Singleton<GoogleTagManagerPlugin>.Instance.GetString(variableName);
    }
}
