/*
 * Explains VIP and sells it. The buy button shows only to non-VIP accounts, and a click subscribes
 * to IAPManager's static purchase event before buying. A completed purchase logs, returns to the
 * main scene and unsubscribes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class VIPExplainController : MonoBehaviour
{
	[SerializeField]
	private IVIPExplainSceneDirector director;
	[SerializeField]
	private SceneRatioAdjuster ratioAdjuster;
	[SerializeField]
	private GameObject loading;
	[SerializeField]
	private GameObject buyButton;

	public void Init(IVIPExplainSceneDirector director)
	{
		this.director = director;

		ratioAdjuster.Init();
		buyButton.SetActive(!VIP.IsVIPAccount);
	}

	public void OnBackButtonClick()
	{
		director.BackToMainScene();
	}

	public void OnBuyVipClick()
	{
		IAPManager manager = IAPManager.GetInstance();
		IAPManager.OnPurchased += OnInAppPurchased;
		manager.SetLoadingObject(loading);
		manager.BuyProduct(IAPs.NoAds);
	}

	private void OnInAppPurchased() 
	{
		SelbeDor.Transaction.InApp.Purchased.LogEvent(IAPs.NoAds.ToString());
		OnBackButtonClick();
		IAPManager.OnPurchased -= OnInAppPurchased; 
	}

	private void OnDisable()
	{
		// Also unsubscribes on disable, so a purchase that finishes after leaving does not reach
		// this object.
		IAPManager.OnPurchased -= OnInAppPurchased;
	}
}
