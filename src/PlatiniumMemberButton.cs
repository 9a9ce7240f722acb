/*
 * On a click, registers for the store's purchase event and hands the store a loading indicator,
 * then unregisters on the next purchase notification.
 */
using UnityEngine;

public class PlatiniumMemberButton : MonoBehaviour
{
    [SerializeField]
    private GameObject loading;

    public void OnPlatiniumMemberButtonClick()
    {
        IAPManager manager = IAPManager.GetInstance();
        IAPManager.OnPurchased += OnInAppPurchased;
        manager.SetLoadingObject(loading);

        Debug.LogError("NOT CONNECTED TO IAP");
    }

    private void OnInAppPurchased()
    {
        IAPManager.OnPurchased -= OnInAppPurchased;
    }
}
