/*
 * Simulates a store without contacting one. Connecting only sets a flag. Purchases and restores
 * report to ProductStoreManager after a three-second coroutine delay, and consuming only logs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JalvoVio.Internal.IAP
{
    public class IAPDummyAdapter : MonoBehaviour, IStoresMethod
    {
        /// <summary>
        /// False until ConnectToStore is called; nothing here sets it back.
        /// </summary>
        private bool connected;

        public bool p_IsConnected
        {
            get
            {
                return connected;
            }
        }

        public void RestorePurchases()
        {
            StartCoroutine(RestorePurchasedCor());
            Debug.Log("IAPDummyAdapter Dummy Restore purchase");
        }

        public void ConnectToStore()
        {
            Debug.Log("IAPDummyAdapter Dummy Connect");
            connected = true;
        }

        public void PurchaseProduct(string storeId)
        {
            // Each call starts its own coroutine, so overlapping purchases each report separately.
            StartCoroutine(PruchasedDelay(storeId));
        }

        public void ConsumeProduct(string storeId)
        {
            Debug.Log("consuming product " + storeId);
        }

        private IEnumerator RestorePurchasedCor()
        {
            yield return new WaitForSeconds(3f);
            // Reports the restore as finished without reporting any purchases or calling
            // RestoreTransactionsStarted.
            GetComponent<ProductStoreManager>().RestoreTransactionsFinished();
        }

        private IEnumerator PruchasedDelay(string storeId)
        {
            yield return new WaitForSeconds(3f);
            Debug.Log("asdasdsd" + storeId);
            // Only productIdentifier is set; the receipt and transaction fields keep their
            // defaults.
            StoreTransactionInfo storeInfo = new StoreTransactionInfo();
            ProductStoreManager storeManager = GetComponent<ProductStoreManager>();
            storeInfo.productIdentifier = storeId;
            storeManager.PurchaseSuccessful(storeInfo);
        }
    }
}
