/*
 * Asset that maps each SoundType to its clip list. GetSoundSet returns the first set with that
 * type, or null when none exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class SoundsDBDefinition : ScriptableObject
{
    [SerializeField] private List<SoundSet> soundSets;

    public SoundSet GetSoundSet(SoundType type)
    {
        return soundSets.Find(x => x.type == type);
    }
}

[Serializable]
public class SoundSet
{
    public SoundType type;
    public List<AudioClip> clips;
}
