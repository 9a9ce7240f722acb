/*
 * Shows the player's coins against the current draw price as a fill bar and a "coins/price" label.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextDrawProgressbar : MonoBehaviour
{
  private const string FILL_AMOUNT_FORMAT = "{0}/{1}";
  private const float MIN_VALUE = 0.02f;
  private const float MAX_VALUE = 1f;

  [SerializeField]
  private Image progressBarFill;
  [SerializeField]
  private CustomFontText fillAmountText;

  public void Init(int drawCost)
  {
    Refresh(drawCost);
  }

  public void Hide()
  {
    gameObject.SetActive(false);
  }

  public void Refresh(int drawCost)
  {
    // Clamped to 0.02..1: e.g. 50 coins for a price of 200 gives 0.25 and "50/200", while 0 coins
    // still shows a sliver.
    progressBarFill.fillAmount = Mathf.Clamp((float)Singleton<PlayerData>.Instance.GetCoinsCount() / (float)drawCost, MIN_VALUE, MAX_VALUE);
    fillAmountText.prop.textValue = string.Format(FILL_AMOUNT_FORMAT, Singleton<PlayerData>.Instance.GetCoinsCount(), drawCost);
    fillAmountText.Refresh();
  }
}
