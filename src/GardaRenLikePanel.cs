/*
 * Panel that animates in when shown and opens a Facebook page through the app link scheme when its
 * button is pressed, with no web fallback and no reward.
 */
using UnityEngine;

public class GardaRenLikePanel : MonoBehaviour
{
  [SerializeField]
  private BaseCanvasAnimation animation;

  private ISelectedCharacter selectedCharacterItf;

  public void Init()
  {
    ShowAndAnimate();
  }

  public void Show()
  {
    if (!isActiveAndEnabled)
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

  public void OnLikeButtonClick()
  {
    Application.OpenURL("fb://page/111111111111111");
  }

}
