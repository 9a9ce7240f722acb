/*
 * Shows how far the player's dunk total has come toward the dunk price of the selected character,
 * and lets the player claim the character once that price is reached. Refresh sets the
 * "count/needed" text and the bar, then switches between the available and the locked view.
 * OnClaimButtonClicked unlocks the scroll's selected character and refreshes the scroll, so Init
 * must have supplied the scroll first.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterForDunksInfo : MonoBehaviour
{
  private const string DUNKS_COUNT_FORMAT = "{0}/{1}";
  private const string DUNKS_COUNT_INFO_FORMAT = "SCORE {0}";

  [SerializeField]
  private GameObject notAvailableCharacterInfo;
  [SerializeField]
  private GameObject availableCharacterInfo;
  [SerializeField]
  private CustomFontText dunksCountText;
  [SerializeField]
  private CustomFontText dunksCountInfoText;
  [SerializeField]
  private Image progressbar;

  private CharactersScrollItf scroll;

  public void Init(CharactersScrollItf scroll)
  {
    this.scroll = scroll;
  }

  public void Refresh(CharacterType selectedCharacter)
  {
    dunksCountText.prop.textValue = string.Format(DUNKS_COUNT_FORMAT,
      PlayerPrefsAdapter.DunksCountForCharactersUnlocking, GetNeededDunksFor(selectedCharacter));
    dunksCountText.Refresh();
    // Fill is clamped to 0.01..1 so the bar never looks empty or overfills; e.g. 30 of 120 dunks
    // gives 0.25, and 150 of 120 gives 1.
    progressbar.fillAmount = Mathf.Clamp((float)PlayerPrefsAdapter.DunksCountForCharactersUnlocking / (float)GetNeededDunksFor(selectedCharacter), 0.01f, 1f);
    if (GetNeededDunksFor(selectedCharacter) <= PlayerPrefsAdapter.DunksCountForCharactersUnlocking)
    {
      availableCharacterInfo.SetActive(true);
      notAvailableCharacterInfo.SetActive(false);
    }
    else
    {
      availableCharacterInfo.SetActive(false);
      notAvailableCharacterInfo.SetActive(true);
      // Only the locked view shows the price, e.g. "SCORE 120".
      dunksCountInfoText.prop.textValue = string.Format(DUNKS_COUNT_INFO_FORMAT, GetNeededDunksFor(selectedCharacter));
      dunksCountInfoText.Refresh();
    }
  }

  public void OnClaimButtonClicked()
  {
    Singleton<PlayerData>.Instance.Unlock(scroll.SelectedCharacterType);
    scroll.Refresh();
  }

  private int GetNeededDunksFor(CharacterType character)
  {
    return CharactersInfoDB.Instance.GetCharacterPriceInDunksFor(character);
  }
}
