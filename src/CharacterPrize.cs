/*
 * Serializable pairing of a character type with its Spine skeleton data, editable in inspector
 * lists.
 */
using System;
using Spine.Unity;

[Serializable]
public class CharacterPrize {
    public CharacterType characterType;
    public SkeletonDataAsset skeletonDataAsset;
}
