/*
 * Starts the store button's blink animation once the player can afford the current draw and
 * prize-machine characters remain locked; isBlinking keeps the animation from restarting, and
 * nothing here stops it.
 */
using UnityEngine;

public class StoreButtonBlink : MonoBehaviour
{
  [SerializeField]
  private BaseCanvasAnimation animation;

  private NextDrawInfo drawInfo;
  private bool isBlinking;

  public void Init()
  {
    drawInfo = new NextDrawInfo();
    Refresh();
  }

  public void Refresh()
  {
    if(drawInfo.GetCurrentMascotPrice() <= Singleton<PlayerData>.Instance.GetCoinsCount()
      && !isBlinking && !CharactersInfoDB.Instance.AreAllCharactersFromPrizeMachineUnlocked())
    {
      isBlinking = true;
      animation.Init();
      animation.StartAnimation();
    }
  }
}
