/*
 * Starts an in-app purchase of the product tied to the selected character, and refreshes the
 * scroll when IAPManager reports a purchase.
 */
using UnityEngine;

public class StoreIAPPanel : MonoBehaviour
{
  [SerializeField]
  private BaseCanvasAnimation animation;
  [SerializeField]
  private GameObject loading;

  private RefreshableScroll scroll;
  private ISelectedCharacter currentSelectedCharacter;

  public void Init(RefreshableScroll scroll, ISelectedCharacter currentSelectedCharacter)
  {
    this.scroll = scroll;
    this.currentSelectedCharacter = currentSelectedCharacter;
  }

  public void OnIAPButtonClick()
  {
    scroll.Refresh();
    IAPManager iap = IAPManager.GetInstance();
    var iapName = IAPGameImplementation.GetProductNameFromMascot(currentSelectedCharacter.SelectedCharacterType);
    // Removing before adding keeps at most one subscription, however often the button is pressed.
    IAPManager.OnPurchased -= OnInAppPurchased;
    IAPManager.OnPurchased += OnInAppPurchased;
    iap.SetLoadingObject(loading);
    iap.BuyProduct(iapName);
  }

  private void OnInAppPurchased()
  {
    scroll.Refresh();
    // The handler detaches itself after the first purchase event, and OnDestroy detaches it too,
    // so the static event does not call into a destroyed panel.
    IAPManager.OnPurchased -= OnInAppPurchased;
  }

  private void OnDestroy()
  {
    IAPManager.OnPurchased -= OnInAppPurchased;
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
}
