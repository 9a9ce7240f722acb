/*
 * Chooses which of four store footers to show for the selected character. These are a note that
 * every character is unlocked, the dunk-progress panel for a locked dunk-reward character, a hint
 * to scroll to new characters, or the prize-machine progress bar and draw button. Refresh picks
 * the state from unlock status, and each Show method switches the other elements off. Init must
 * run first: it creates drawInfo, wires the dunk panel to the scroll and stores the draw callback.
 */
using UnityEngine;

public class StoreNextDrawController : MonoBehaviour
{
  [SerializeField]
  private NextDrawProgressbar progressbar;
  [SerializeField]
  private NextDrawButton button;
  [SerializeField]
  private GameObject clickToScrollToNewCharacters;
  [SerializeField]
  private GameObject allCharactersUnlockedSkin;
  [SerializeField]
  private CharacterForDunksInfo characterForDunksInfo;
  [SerializeField]
  private BaseCanvasAnimation animation;

  private NextDrawInfo drawInfo;
  private System.Action onPrizeMachineButtonClick;

  public void Init(System.Action onPrizeMachineButtonClick, CharactersScrollItf scroll)
  {
    this.onPrizeMachineButtonClick = onPrizeMachineButtonClick;
    animation.StartAnimation();
    characterForDunksInfo.Init(scroll);
    drawInfo = new NextDrawInfo();
  }

  public void Refresh(CharacterType selectedCharacter)
  {
    if (CharactersInfoDB.Instance.AreAllCharactersUnlocked())
    {
      ShowNewCharactersCommingSoon();
    }
    else if (CharactersInfoDB.Instance.AreAllCharactersFromPrizeMachineUnlocked())
    {
      // Once the prize machine is exhausted, the dunk panel shows only for a dunk-reward character
      // the player still lacks; any other selection gets the scroll hint.
      if (CharactersInfoDB.Instance.GetCharactersForTotalDunks().Contains(selectedCharacter) && !Singleton<PlayerData>.Instance.IsCharacterUnlocked(selectedCharacter))
      {
        ShowCharacterForDunksInfo(selectedCharacter);
      }
      else
      {
        ShowInfoAboutNewCharacters();
      }
    }
    else
    {
      ShowDrawProggressbarAndButton();
    }
  }

  private void ShowNewCharactersCommingSoon()
  {
    button.Hide();
    progressbar.Hide();
    allCharactersUnlockedSkin.SetActive(true);
    clickToScrollToNewCharacters.SetActive(false);
    characterForDunksInfo.gameObject.SetActive(false);
  }

  private void ShowCharacterForDunksInfo(CharacterType selectedCharacter)
  {
    button.Hide();
    progressbar.Hide();
    allCharactersUnlockedSkin.SetActive(false);
    clickToScrollToNewCharacters.SetActive(false);
    characterForDunksInfo.gameObject.SetActive(true);
    characterForDunksInfo.Refresh(selectedCharacter);
  }

  private void ShowInfoAboutNewCharacters()
  {
    button.Hide();
    progressbar.Hide();
    allCharactersUnlockedSkin.SetActive(false);
    clickToScrollToNewCharacters.SetActive(true);
    characterForDunksInfo.gameObject.SetActive(false);
  }

  private void ShowDrawProggressbarAndButton()
  {
    allCharactersUnlockedSkin.SetActive(false);
    clickToScrollToNewCharacters.SetActive(false);
    characterForDunksInfo.gameObject.SetActive(false);
    // The price is read afresh on each refresh and passed to both the button and the bar, so the
    // two show the same price.
    int drawCost = drawInfo.GetCurrentMascotPrice();
    button.Init(drawCost, onPrizeMachineButtonClick);
    progressbar.Init(drawCost);
  }
}
