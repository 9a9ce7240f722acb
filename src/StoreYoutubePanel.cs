/*
 * Opens a YouTube channel, and when the app resumes after the button was pressed, unlocks the
 * character from GetGardaRenCharacter, plays the unlock sound and refreshes the scroll.
 */
using UnityEngine;

public class StoreYoutubePanel : MonoBehaviour
{
  [SerializeField]
  private BaseCanvasAnimation animation;

  private RefreshableScroll scroll;

  private bool wasClicked;

  public void Init(RefreshableScroll scroll)
  {
    this.scroll = scroll;
  }

  public void OnYoutubeButtonClick()
  {
    wasClicked = true;
    Application.OpenURL("https://www.youtube.com/user/ExampleChannel");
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

  private void Reward()
  {
    Singleton<PlayerData>.Instance.Unlock(CharactersInfoDB.Instance.GetGardaRenCharacter());
    Singleton<SoundManager>.Instance.PlayMascotUnlocked();
    scroll.Refresh();
  }

  void OnApplicationPause(bool pauseStatus)
  {
    // Unlike the like panel, no timed fallback runs here; any resume after a click triggers the
    // reward.
    if (!pauseStatus && wasClicked)
    {
      Reward();
    }
  }

}
