/*
 * Holds skin and material assets assigned in the inspector and hands them out through the static
 * Instance once Init has run. Each character's Spine skeleton data, skin name, display name,
 * material, mask and custom bone list sit in a CharacterSkinInfo entry found by character type.
 * Shared materials, a mask, an all-white texture and a default list of enabled bone names are
 * returned as they are.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CharacterSkinsInfoDB : DBClass {

	[SerializeField]
	private List<string> defaultEnabledBones;

	[SerializeField]
	private List<CharacterSkinInfo> characterSkinInfos;

	[SerializeField]
	private Material commonMascotsMaterial;

	[SerializeField]
	private Texture commonMascotsMaterialMask;

	[SerializeField]
	private Texture allWhite;

	[SerializeField]
	private Material blackMaterial;

	public static CharacterSkinsInfoDB Instance;

	public override void Init(){
		Instance = this;
	}

	/// <summary>
	/// Returns the first entry whose Type matches, or null if the character has no entry.
	/// </summary>
	public CharacterSkinInfo GetSkinInfo(CharacterType character){
		return characterSkinInfos.FirstOrDefault (x => x.Type == character);
	}

	public Material GetCommonMascotsMaterial(){
		return commonMascotsMaterial;
	}

	public Material GetBlackMaterial() {
		return blackMaterial;
	}

	public Texture GetCommonMascotsMaterialMask(){
		return commonMascotsMaterialMask;
	}

	public Texture GetAllWhiteTexture(){
		return allWhite;
	}

	/// <summary>
	/// Returns the serialized list itself rather than a copy, so changes made by a caller persist
	/// in this DB.
	/// </summary>
	public List<string> GetDefaultEnabledBones(){
		return defaultEnabledBones;
	}
}

/// <summary>
/// Read-only view over one character's skin assets; all values come from serialization alone.
/// </summary>
[System.Serializable]
public class CharacterSkinInfo{
	[SerializeField]
	CharacterType type;

	[SerializeField]
	Spine.Unity.SkeletonDataAsset skeletonDataAsset;

	[SerializeField]
	string skinName;

	[SerializeField]
	string inGameName;


	[SerializeField]
	Material material;

	[SerializeField]
	Texture mask;

    [SerializeField]
    List<string> customEnabledBones;

    public CharacterType Type { get { return type; } }
	public Spine.Unity.SkeletonDataAsset SkeletonDataAsset{ get { return skeletonDataAsset; } }
	public string SkinName { get { return skinName; }}
	public string InGameName { get { return inGameName; } }
	public Material Material {get{return material;}}
	public Texture Mask {get{return mask;}}
    public List<string> CustomEnabledBones { get { return customEnabledBones; } }

}
