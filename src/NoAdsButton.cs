/*
 * Starts the no-ads purchase with a loading indicator. On the store's static purchase event, it
 * logs an analytics event and unsubscribes; disabling the button also unsubscribes it.
 */
using UnityEngine;

public class NoAdsButton : MonoBehaviour
{
    [SerializeField]
    private GameObject loading;

    public void OnNoAdsButtonClick()
    {
        IAPManager manager = IAPManager.GetInstance();
        IAPManager.OnPurchased += OnInAppPurchased;
        manager.SetLoadingObject(loading);
        manager.BuyProduct(IAPs.NoAds);
    }

    private void OnInAppPurchased()
    {
        SelbeDor.Transaction.InApp.Purchased.LogEvent(IAPs.NoAds.ToString());
        IAPManager.OnPurchased -= OnInAppPurchased;
    }

    private void OnDisable()
    {
        IAPManager.OnPurchased -= OnInAppPurchased;
    }
}
