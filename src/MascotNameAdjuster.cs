/*
 * Shows the selected character's in-game name, or an image for the character from
 * GetGardaRenCharacter instead. The shown element is dimmed to alpha 0.32 while the character is
 * locked and set to 1 once it is unlocked. Refresh does nothing when the character is unchanged
 * unless forceSpawn is set, which Init uses to draw the saved selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class MascotNameAdjuster : MonoBehaviour
{
  [SerializeField]
  private CustomFontText mascotName;
  [SerializeField]
  private Image gardaRen;

  private CharacterType currentSelectedCharacter;

  public void Init()
  {
    currentSelectedCharacter = PlayerPrefsAdapter.SelectedCharacter;
    Refresh(currentSelectedCharacter, true);
  }

  public void Refresh(CharacterType character, bool forceSpawn = false)
  {
    // E.g. after Init with a saved Lion, Refresh(Lion) changes nothing until a different character
    // or forceSpawn is passed.
    if (character != currentSelectedCharacter || forceSpawn)
    {
      mascotName.prop.textValue = CharacterSkinsInfoDB.Instance.GetSkinInfo(character).InGameName;
      currentSelectedCharacter = character;
      if (!Singleton<PlayerData>.Instance.IsCharacterUnlocked(character))
      {
        if (character != CharactersInfoDB.Instance.GetGardaRenCharacter())
        {
          gardaRen.gameObject.SetActive(false);
          mascotName.gameObject.SetActive(true);
          mascotName.prop.topColor = mascotName.prop.topColor.ChangeA(0.32f);
        }
        else
        {
          mascotName.gameObject.SetActive(false);
          gardaRen.gameObject.SetActive(true);
          gardaRen.color = gardaRen.color.ChangeA(0.32f);
        }
      }
      else
      {
        if(character != CharactersInfoDB.Instance.GetGardaRenCharacter())
        {
          gardaRen.gameObject.SetActive(false);
          mascotName.gameObject.SetActive(true);
          mascotName.prop.topColor = mascotName.prop.topColor.ChangeA(1f);
        }
        else
        {
          mascotName.gameObject.SetActive(false);
          gardaRen.gameObject.SetActive(true);
          gardaRen.color = gardaRen.color.ChangeA(1f);
        }        
      }
      // The text is refreshed in every branch, even when the image hides it.
      mascotName.Refresh();      
    }
  }
}
