using Spine.Unity;
using UnityEngine;

/// <summary>
/// Dresses a mascot's SkeletonAnimation from CharacterSkinsInfoDB (skeleton data, skin, material
/// and mask) and tints its own material copy with the player's colours from CharacterColorsDB.
/// The skeleton is rebuilt only when the skeleton data changes, so a skin swap keeps the animation.
/// </summary>
public class PlayerCharacterSkin : MonoBehaviour
{
    [SerializeField]
    private SkeletonAnimation skeletonAnimation;

    private CharacterType character;
    private Material material;

    public SkeletonAnimation SkeletonAnimation
    {
        get { return skeletonAnimation; }
    }

    public void Init(CharacterType character)
    {
        SetSkin(character);
    }

    public void SetSkin(CharacterType character)
    {
        this.character = character;
        CharacterSkinsInfoDB skinsDB = CharacterSkinsInfoDB.Instance;
        CharacterSkinInfo skinInfo = skinsDB.GetSkinInfo(character);

        if (skeletonAnimation.skeletonDataAsset != skinInfo.SkeletonDataAsset)
        {
            skeletonAnimation.skeletonDataAsset = skinInfo.SkeletonDataAsset;
            skeletonAnimation.Initialize(true);
        }
        skeletonAnimation.skeleton.SetSkin(skinInfo.SkinName);
        skeletonAnimation.skeleton.SetSlotsToSetupPose();

        material = new Material(skinInfo.Material != null ? skinInfo.Material : skinsDB.GetCommonMascotsMaterial());
        material.SetTexture("_Mask", skinInfo.Mask != null ? skinInfo.Mask : skinsDB.GetCommonMascotsMaterialMask());
        skeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial = material;

        Refresh();
    }

    public void Refresh()
    {
        material.SetColor("_BodyColor", CharacterColorsDB.Instance.GetCurrentColor(character, CharacterColors.BodyColor));
        material.SetColor("_Wear1Color", CharacterColorsDB.Instance.GetCurrentColor(character, CharacterColors.Wear1Color));
        material.SetColor("_Wear2Color", CharacterColorsDB.Instance.GetCurrentColor(character, CharacterColors.Wear2Color));
    }
}
