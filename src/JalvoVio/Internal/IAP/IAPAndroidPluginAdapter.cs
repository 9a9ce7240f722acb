/*
 * Connects ProductStoreManager to the Android billing client. Awake subscribes to four client
 * events, and Start registers each store item's id. After ConnectToStore, a successful setup
 * notifies the manager and requests product details. A successful retrieval then reports every
 * owned purchase through DoRestorePurchases. Purchase and consume results come back through the
 * event handlers.
 */
using UnityEngine;

namespace JalvoVio.Internal.IAP
{
    public class IAPAndroidPluginAdapter : MonoBehaviour, IStoresMethod
    {
        private float m_lastConnectTime;
        private ProductStoreManager m_storeManager;
        private bool restored;

        public bool p_IsConnected
        {
            get
            {
                return AndroidInAppPurchaseManager.Client.IsConnected;
            }
        }

        /// <summary>
        /// Counts consume failures in a row across all products. Any successful consume resets it
        /// to zero.
        /// </summary>
        int tries = 0;

        private void Awake()
        {

            m_lastConnectTime = Time.time;

            m_storeManager = GetComponent<ProductStoreManager>();
            AN_InAppClient client = AndroidInAppPurchaseManager.Client;
            // Only the setup and retrieval handlers unsubscribe, and they remove themselves after
            // their first call. The purchase and consume handlers stay subscribed.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
            AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
            AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        }

        private void Start()
        {
            // m_storeManager is set in Awake, which Unity runs before Start.
            foreach (StoreItem item in m_storeManager.m_storeItems)
            {
                AndroidInAppPurchaseManager.Client.AddProduct(item.storeId);
            }
        }

        public void PurchaseProduct(string productIdentifier)
        {
            AndroidInAppPurchaseManager.Client.Purchase(productIdentifier);
        }

        public void ConsumeProduct(string productIdentifier)
        {
            AndroidInAppPurchaseManager.Client.Consume(productIdentifier);
            Debug.Log("consuming: " + productIdentifier);
        }

        public void ConnectToStore()
        {
            AndroidInAppPurchaseManager.Client.Connect();
        }

        public void RestorePurchases()
        {
            // Owned purchases are not restored from here; they are reported by DoRestorePurchases
            // after product details arrive.
            Debug.LogError("Shouldnt be here");
        }

        #region Private Methods

        //Event Hendlers

        private void OnBillingConnected(BillingResult result)
        {
            // Unsubscribing first means only the first setup result is handled.
            AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

            if (result.IsSuccess)
            {
                m_storeManager.ConnectedToStore();
                if (!restored)
                {
                    // The result comes back through OnRetrieveProductsFinished.
                    AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
                }
            }

            Debug.Log("Connection Responce: " + result.Response + " " + result.Message);
        }

        private void OnProductPurchased(BillingResult billResult)
        {
            // Only response 0 counts as a purchase. Any other code is passed to PurchaseCancelled
            // along with its message.
            if (billResult.Response == 0)
            {
                StoreTransactionInfo storeInfo = new StoreTransactionInfo();
                // On this path the signature becomes the receipt and the token becomes the
                // transaction id.
                storeInfo.base64EncodedTransactionReceipt = billResult.Purchase.Signature;
                storeInfo.productIdentifier = billResult.Purchase.SKU;
                storeInfo.transactionIdentifier = billResult.Purchase.Token;

                Debug.Log(storeInfo.base64EncodedTransactionReceipt + " : " + storeInfo.productIdentifier + " : " + storeInfo.transactionIdentifier);
                m_storeManager.PurchaseSuccessful(storeInfo);
            }
            else
            {
                m_storeManager.PurchaseCancelled(billResult.Message);
                Debug.Log("Purchase fail" + billResult.Response);
            }

        }

        private void OnProductConsumed(BillingResult result)
        {
            if (result.IsSuccess)
            {
                tries = 0;
                Debug.Log("Consumed With Sucesss " + result.Purchase.SKU);
            }
            else
            {
                // Retries while tries is 0, 1 or 2. After the first failure, up to three retries
                // are sent; a fourth failure only increments the counter.
                if (tries < 3)
                {
                    Debug.LogWarning("Consume Failed " + result.Purchase.SKU);
                    ConsumeProduct(result.Purchase.SKU);
                }
                tries++;
            }

        }

        private void OnRetrieveProductsFinished(BillingResult e)
        {
            var result = e;

            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;

            if (result.IsSuccess)
            {
                // A failed retrieval only logs, so no restore is reported to the manager.
                DoRestorePurchases();
                Debug.Log("Connection Responce:" + result.Message);
            }
            else
            {
                Debug.Log("Connection Responce333333 " + result.Message + " : " + result.Response);
            }
        }

        private void DoRestorePurchases()
        {
            // The inventory reflects the product details retrieved just before.
            AndroidInventory inventory = AndroidInAppPurchaseManager.Client.Inventory;
            m_storeManager.RestoreTransactionsStarted();



            foreach (GooglePurchaseTemplate purchase in inventory.Purchases)
            {
                Debug.Log("AAAA" + purchase.SKU);

                GooglePurchaseTemplate purchaseDetails = inventory.GetPurchaseDetails(purchase.SKU);

                Debug.Log("BBBBB" + purchaseDetails.SKU + " : " + purchaseDetails.Signature + " : " + purchaseDetails.Token + " : ");

                Debug.Log("CCCCC" + purchaseDetails.OriginalJson);

                StoreTransactionInfo storeInfo = new StoreTransactionInfo();
                // Unlike OnProductPurchased, this uses the signature as the transaction id and
                // leaves the receipt unset.
                storeInfo.transactionIdentifier = purchaseDetails.Signature;
                storeInfo.productIdentifier = purchaseDetails.SKU;
                m_storeManager.PurchaseSuccessful(storeInfo);
            }

            m_storeManager.RestoreTransactionsFinished();
        }
        #endregion
    }
}
