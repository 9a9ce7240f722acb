/*
 * Picks one IStoresMethod implementation in Awake and forwards connect, purchase, consume and
 * restore requests to it, turning the game's product names into store ids through m_storeItems.
 * The store adapter calls the public answer methods, which raise the matching events;
 * PurchaseSuccessful maps the store id back to a product name first. Every event starts with an
 * empty delegate, so raising one with no subscribers does not throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JalvoVio.Internal.IAP
{
    // Talks to the platform's store (added on Awake: Google Play billing on Android, the App Store
    // on iOS, the dummy store only in the editor) and raises the store's answers as events.
    public class ProductStoreManager : MonoBehaviour
    {
        /// <summary>
        /// Lookups in both directions use List.Find, so with duplicate names or ids the first entry
        /// wins.
        /// </summary>
        public List<StoreItem> m_storeItems = new List<StoreItem>();

        /// <summary>
        /// The empty initial delegate lets the events be invoked directly, without a null check.
        /// </summary>
        public event Action OnConnectedToStoreEvent = delegate { };
        public event Action<StoreTransactionInfo> OnPurchaseSuccessfulEvent = delegate { };
        public event Action<string> OnPurchaseCancelledEvent = delegate { };
        public event Action OnRestoreTransactionsStartedEvent = delegate { };
        public event Action OnRestoreTransactionsFinishedEvent = delegate { };
        public event Action<string> OnRestoreTransactionsFailedEvent = delegate { };

        private IStoresMethod m_store;

        private void Awake()
        {
            // Order matters: iPhone is checked first, and anything that is neither an iPhone
            // player nor the editor falls through to the Android adapter.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                m_store = gameObject.AddComponent<IAPIOSAdapter>();
            else if (Application.isEditor && Application.platform != RuntimePlatform.Android)
                m_store = gameObject.AddComponent<IAPDummyAdapter>();
            else
                m_store = gameObject.AddComponent<IAPAndroidPluginAdapter>();
        }

        public void ConnectToStore()
        {
            m_store.ConnectToStore();
        }

        public void PurchaseProduct(string productName)
        {
            // An unknown name or a missing connection raises the cancel event right away instead
            // of reaching the store.
            StoreItem item = m_storeItems.Find(v => v.name == productName);
            if (item == null)
                PurchaseCancelled("No store item " + productName);
            else if (!m_store.p_IsConnected)
                PurchaseCancelled("Not connected to the store");
            else
                m_store.PurchaseProduct(item.storeId);
        }

        public void ConsumeProduct(string productName)
        {
            StoreItem item = m_storeItems.Find(v => v.name == productName);
            // An unknown product name is ignored without any event.
            if (item != null)
                m_store.ConsumeProduct(item.storeId);
        }

        public void RestorePurchases()
        {
            m_store.RestorePurchases();
        }

        #region Store answers
        public void ConnectedToStore()
        {
            OnConnectedToStoreEvent();
        }

        public void PurchaseSuccessful(StoreTransactionInfo info)
        {
            StoreItem item = m_storeItems.Find(v => v.storeId == info.productIdentifier);
            // An unknown store id leaves productName null, which ProductManager skips.
            info.productName = item != null ? item.name : null;
            OnPurchaseSuccessfulEvent(info);
        }

        public void PurchaseCancelled(string reason)
        {
            OnPurchaseCancelledEvent(reason);
        }

        public void RestoreTransactionsStarted()
        {
            OnRestoreTransactionsStartedEvent();
        }

        public void RestoreTransactionsFinished()
        {
            OnRestoreTransactionsFinishedEvent();
        }

        public void RestoreTransactionsFailed(string reason)
        {
            OnRestoreTransactionsFailedEvent(reason);
        }
        #endregion
    }
}
