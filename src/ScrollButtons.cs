/*
 * Drives a ScrollNavigation from on-screen buttons and arrow keys, and shows an active or inactive
 * skin for each arrow depending on whether the scroll is at that end. Init must supply the scroll
 * before any click or Update, since every path calls into it.
 */
using UnityEngine;

public class ScrollButtons : MonoBehaviour
{
  [SerializeField]
  private GameObject nextActiveSkin;
  [SerializeField]
  private GameObject nextInactiveSkin;
  [SerializeField]
  private GameObject previousActiveSkin;
  [SerializeField]
  private GameObject previousInactiveSkin;

  private ScrollNavigation scroll;
  
  public void Init(ScrollNavigation scroll)
  {
    this.scroll = scroll;
    RefreshVisualButtons();
  }

  public void Refresh()
  {
    RefreshVisualButtons();
  }

  public void OnNextButtonClick()
  {
    scroll.Next();
    RefreshVisualButtons();
    Singleton<SoundManager>.Instance.PlayMenuSwipeMascot();
  }

  public void OnPreviousButtonClick()
  {
    scroll.Previous();
    RefreshVisualButtons();
    Singleton<SoundManager>.Instance.PlayMenuSwipeMascot();
  }

  public void OnScrollToNewCharactersButtonClicked()
  {
    // Acts only when every prize-machine character is unlocked but some character is still locked.
    if(CharactersInfoDB.Instance.AreAllCharactersFromPrizeMachineUnlocked()
      && !CharactersInfoDB.Instance.AreAllCharactersUnlocked())
    {
      var characters = CharactersInfoDB.Instance.GetCharactersForTotalDunks();

      if(characters.Count > 0)
      {
        CharacterType destCharacter = characters[0];
        // Picks the first locked dunk-reward character, falling back to the first one in the list
        // if all are unlocked.
        for (int i = 0; i < characters.Count; i++)
        {
          if(!Singleton<PlayerData>.Instance.IsCharacterUnlocked(characters[i]))
          {
            destCharacter = characters[i];
            break;
          }
        }
        scroll.ScrollTo(destCharacter);
        RefreshVisualButtons();
        Singleton<SoundManager>.Instance.PlayMenuSwipeMascot();
      }
    }
  }

  private void Update()
  {
    // Keyboard moves skip the skin refresh and the swipe sound that the buttons do.
    if(Input.GetKeyDown(KeyCode.LeftArrow))
    {
      scroll.Previous();
    }
    else if(Input.GetKeyDown(KeyCode.RightArrow))
    {
      scroll.Next();
    }
  }

  private void RefreshVisualButtons()
  {
    RefreshButton(nextActiveSkin, nextInactiveSkin, scroll.IsLastCharacter());
    RefreshButton(previousActiveSkin, previousInactiveSkin, scroll.IsFirstCharacter());
  }

  private void RefreshButton(GameObject activeSkin, GameObject inactiveSkin, bool state)
  {
    // A true state means that end has been reached, so the inactive skin shows.
    if(!state)
    {
      activeSkin.SetActive(true);
      inactiveSkin.SetActive(false);
    }
    else
    {
      activeSkin.SetActive(false);
      inactiveSkin.SetActive(true);
    }
  }
}
