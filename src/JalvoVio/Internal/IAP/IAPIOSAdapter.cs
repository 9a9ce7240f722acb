/*
 * Connects ProductStoreManager to the iOS StoreKit PaymentManager. Awake registers each store
 * item's id, and OnEnable and OnDisable add and remove the event handlers. Both purchased and
 * restored transactions are reported to the manager as successful purchases. A restore's overall
 * outcome arrives separately through OnRetrieveProductsFinished.
 */
using SA.Common.Pattern;
using SA.IOSNative.StoreKit;
using UnityEngine;

namespace JalvoVio.Internal.IAP
{
    public class IAPIOSAdapter : MonoBehaviour, IStoresMethod
    {
        private float m_lastConnectTime;
        private ProductStoreManager m_storeManager;

        public  bool p_IsConnected
        {
            get
            {
                return SA.IOSNative.StoreKit.PaymentManager.Instance.IsStoreLoaded;
            }
        }

        private void Awake()
        {
            m_lastConnectTime = Time.time;
            m_storeManager = GetComponent<ProductStoreManager>();

            // Product ids are registered here in Awake, before any ConnectToStore call can load
            // the store.
            foreach (StoreItem item in m_storeManager.m_storeItems)
            {
                SA.IOSNative.StoreKit.PaymentManager.Instance.AddProductId(item.storeId);
            }

        }

        private void OnEnable()
        {
            // Handlers are attached only while the component is enabled, so events raised while it
            // is disabled are not handled.
            PaymentManager.OnTransactionComplete += ProductPurchased;
            PaymentManager.OnStoreKitInitComplete += OnStoreConnected;
            PaymentManager.OnRestoreComplete += OnRetrieveProductsFinished;
            PaymentManager.OnTransactionStarted += OnTransactionStarted;

            PaymentManager.OnRestoreStarted += OnRestoreStarted;


        }
        private void OnDisable()
        {
            PaymentManager.OnTransactionComplete -= ProductPurchased;
            PaymentManager.OnStoreKitInitComplete -= OnStoreConnected;
            PaymentManager.OnRestoreComplete -= OnRetrieveProductsFinished;
            PaymentManager.OnTransactionStarted -= OnTransactionStarted;


            PaymentManager.OnRestoreStarted -= OnRestoreStarted;
        }

        public void PurchaseProduct(string productIdentifier)
        {
            SA.IOSNative.StoreKit.PaymentManager.Instance.BuyProduct(productIdentifier);
        }


        private void ProductPurchased(PurchaseResult billResult)
        {
            // Restored transactions pass through here one by one, the same way as new purchases.
            if (billResult.State == PurchaseState.Purchased || billResult.State == PurchaseState.Restored)
            {
                StoreTransactionInfo storeInfo = new StoreTransactionInfo();
                storeInfo.base64EncodedTransactionReceipt = billResult.Receipt;
                storeInfo.productIdentifier = billResult.ProductIdentifier;
                storeInfo.transactionIdentifier = billResult.TransactionIdentifier;
                Debug.Log(storeInfo.base64EncodedTransactionReceipt + " : " + storeInfo.productIdentifier + " : " + storeInfo.transactionIdentifier);
                m_storeManager.PurchaseSuccessful(storeInfo);
            }
            else
            {
                // The error code's text is passed as the cancel reason.
                m_storeManager.PurchaseCancelled(billResult.TransactionErrorCode.ToString());
                Debug.Log("Purchase fail" + billResult.TransactionErrorCode + " : " + billResult.State);
            }

        }

        public void ConnectToStore()
        {
            SA.IOSNative.StoreKit.PaymentManager.Instance.LoadStore(false);
        }

        public void RestorePurchases()
        {
            // The outcome is reported by the handler subscribed to OnRestoreComplete.
            SA.IOSNative.StoreKit.PaymentManager.Instance.RestorePurchases();
        }

        public void ConsumeProduct(string storeId)
        {
        }

        void OnTransactionStarted(string msg)
        {
            Debug.Log("OnTransactionStarted " + msg);
        }

        void OnRestoreStarted()
        {
            Debug.Log("OnRestoreStarted");
        }

        void OnStoreConnected(SA.Common.Models.Result result)
        {
            // A failed connection is only logged.
            if (result.IsSucceeded)
            {
                m_storeManager.ConnectedToStore();
            }

            Debug.Log("Connection Responce: " + result.Error + " " + result.IsSucceeded);
        }

        #region Private Methods

        //Event Hendlers
        private void OnRetrieveProductsFinished(RestoreResult result)
        {
            // Only UserDataSucesfullyRestored counts as finished. Any other code reports a failure
            // using the result's error text.
            if (result.TransactionErrorCode == TransactionErrorCode.UserDataSucesfullyRestored)
            {
                Debug.Log("Restore transaction finished");
                m_storeManager.RestoreTransactionsFinished();
                Debug.Log("Connection Responce:" + result.TransactionErrorCode);
            }
            else
            {
                m_storeManager.RestoreTransactionsFailed(result.Error.ToString());
                Debug.Log("Connection Responce333333" + result.TransactionErrorCode);
            }
        }

        #endregion
    }
}
