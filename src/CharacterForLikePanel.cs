/*
 * Sends the player to a Facebook page and unlocks the like-reward character when the app returns
 * to the foreground after the like button was pressed. The app-scheme link is tried first; if the
 * app has not been paused within one second, the web page is opened instead.
 */
using System.Collections;
using UnityEngine;

public class CharacterForLikePanel : MonoBehaviour
{
  [SerializeField]
  private BaseCanvasAnimation animation;

  private RefreshableScroll scroll;
  private Coroutine fbCoroutine = null;

  private bool leftApp;
  private bool wasClicked;

  public void Init(RefreshableScroll scroll)
  {
    this.scroll = scroll;
  }

  public void OnLikeButtonClick()
  {
    wasClicked = true;
    LikeFacebook();
  }

  public void Show()
  {
    gameObject.SetActive(true);
    animation.Restart(true);
    animation.StartAnimation();
  }

  public void Hide()
  {
    gameObject.SetActive(false);
  }

  private void LikeFacebook()
  {

    // Stops an earlier attempt so only one wait-and-fallback runs at a time.
    if (fbCoroutine != null)
    {
      StopCoroutine(fbCoroutine);
    }

    fbCoroutine = StartCoroutine(OpenFacebookPage());
  }

  private void Reward()
  {
    Singleton<PlayerData>.Instance.Unlock(CharactersInfoDB.Instance.GetCharacterForLike());
    Singleton<SoundManager>.Instance.PlayMascotUnlocked();
    scroll.Refresh();
  }

  private IEnumerator OpenFacebookPage()
  {
    leftApp = false;
    Application.OpenURL("fb://page/000000000000000");
    yield return new WaitForSeconds(1);
    // leftApp is set only by OnApplicationPause, so false here means no pause happened during the
    // wait and the web link is opened.
    if (leftApp)
    {
      leftApp = false;
    }
    else
    {
      Application.OpenURL("https://www.facebook.com/example-game-page");
    }
    fbCoroutine = null;
  }

  void OnApplicationPause(bool pauseStatus)
  {
    leftApp = true;
    if (!pauseStatus && wasClicked)
    {
      Reward();
    }
  }
}
