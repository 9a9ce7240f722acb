/*
 * One character on the store strip: Init sets its type and skin, plays a looping "idle1" animation
 * on track 0, and turns both shadows on only if the character is unlocked. ReflectorsManager also
 * drives the two shadow setters.
 */
using UnityEngine;

public class StoreCharacter : MonoBehaviour
{
  [SerializeField]
  private PlayerCharacterSkin characterModel;
  [SerializeField]
  private GameObject leftShadow;
  [SerializeField]
  private GameObject rightShadow;

  public CharacterType Type { get; private set; }

  public void Init(CharacterType character)
  {
    Type = character;
    characterModel.Init(character);
    characterModel.SkeletonAnimation.AnimationState.SetAnimation(0, "idle1", true);

    if (Singleton<PlayerData>.Instance.IsCharacterUnlocked(character))
    {
      SetLeftShadowState(true);
      SetRightShadowState(true);
    }
    else
    {
      SetLeftShadowState(false);
      SetRightShadowState(false);
    }
  }

  public void SetLeftShadowState(bool state)
  {
    leftShadow.SetActive(state);
  }

  public void SetRightShadowState(bool state)
  {
    rightShadow.SetActive(state);
  }
}
