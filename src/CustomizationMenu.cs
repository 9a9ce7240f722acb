/*
 * Lets the player cycle the body colour and two clothing colours of the selected character,
 * storing each choice in PlayerData. After each change it repaints both the three colour buttons
 * and the character's skin. Init shows and animates the menu and must run before any colour
 * change, since every change reads the selection through selectedCharacterItf.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizationMenu : MonoBehaviour
{
  [SerializeField]
  private Image bodyButton;
  [SerializeField]
  private Image wear1Button;
  [SerializeField]
  private Image wear2Button;
  [SerializeField]
  private BaseCanvasAnimation animation;

  private ISelectedCharacter selectedCharacterItf;

  public void Init(ISelectedCharacter currentCharacterItf)
  {
    selectedCharacterItf = currentCharacterItf;
    ShowAndAnimate();
  }

  /// <summary>
  /// Has the Action&lt;StoreCharacter&gt; shape that CharactersScroll.Init accepts; the selection
  /// is read through selectedCharacterItf instead of the argument.
  /// </summary>
  public void RefreshVisualModel(StoreCharacter storeCharacter)
  {
    RefreshVisualModel();
  }

  public void SetNextBodyColor()
  {
    SetNextColor(selectedCharacterItf.SelectedCharacterType, CharacterColors.BodyColor);
    RefreshVisualModel();
  }

  public void SetNextWear1Color()
  {
    SetNextColor(selectedCharacterItf.SelectedCharacterType, CharacterColors.Wear1Color);
    RefreshVisualModel();
  }

  public void SetNextWear2Color()
  {
    SetNextColor(selectedCharacterItf.SelectedCharacterType, CharacterColors.Wear2Color);
    RefreshVisualModel();
  }

  public void Show()
  {
    if(!isActiveAndEnabled)
    {
      ShowAndAnimate();
    }
  }

  public void Hide()
  {
    gameObject.SetActive(false);
  }

  private void ShowAndAnimate()
  {
    gameObject.SetActive(true);
    animation.Restart(true);
    animation.StartAnimation();
  }

  private void SetNextColor(CharacterType character, CharacterColors color)
  {
    int nextColorIndex = Singleton<PlayerData>.Instance.GetCharacterColorIndex(character, color);
    nextColorIndex++;
    int max = CharacterColorsDB.Instance.GetColorsCount(character, color);
    // Wraps to the first colour after the last, e.g. index 2 with 3 colours becomes 3 % 3 = 0; the
    // colour count must be non-zero, or the modulo throws DivideByZeroException.
    nextColorIndex = nextColorIndex % max;
    Singleton<PlayerData>.Instance.SetCharacterColorIndex(character, color, nextColorIndex);
  }

  private void RefreshVisualModel()
  {
    bodyButton.color = CharacterColorsDB.Instance.GetCurrentColor(selectedCharacterItf.SelectedCharacterType, CharacterColors.BodyColor);
    wear1Button.color = CharacterColorsDB.Instance.GetCurrentColor(selectedCharacterItf.SelectedCharacterType, CharacterColors.Wear1Color);
    wear2Button.color = CharacterColorsDB.Instance.GetCurrentColor(selectedCharacterItf.SelectedCharacterType, CharacterColors.Wear2Color);
    // The skin lookup includes inactive children, so a hidden model is still repainted.
    selectedCharacterItf.SelectedCharacterVisual.GetComponentInChildren<PlayerCharacterSkin>(true).Refresh();
  }
}
