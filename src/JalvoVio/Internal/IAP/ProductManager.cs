/*
 * Subscribes to the store manager's purchase-success event for its whole lifetime. When a purchase
 * arrives with a known product name, a consumable product is consumed at the store and then every
 * observer registered under that name is told it was bought for money. Observers register per
 * product name, and notification runs over a copy of the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JalvoVio.Internal.IAP
{
    // The game's products (consumable ones are consumed at the store once bought) and the
    // observers of each product; purchases for money go through the ProductStoreManager.
    public class ProductManager : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before Awake, which subscribes to its event.
        /// </summary>
        public ProductStoreManager m_productStoreManager;
        public List<ProductModel.Item> m_consumable = new List<ProductModel.Item>();
        public List<ProductModel.Item> m_nonConsumable = new List<ProductModel.Item>();

        /// <summary>
        /// Product name to its observers; AddObserver keeps each observer at most once per name.
        /// </summary>
        private readonly Dictionary<string, List<IProductEvents>> m_observers = new Dictionary<string, List<IProductEvents>>();

        private void Awake()
        {
            m_productStoreManager.OnPurchaseSuccessfulEvent += OnPurchaseSuccessful;
        }

        private void OnDestroy()
        {
            m_productStoreManager.OnPurchaseSuccessfulEvent -= OnPurchaseSuccessful;
        }

        public void AddObserver(IProductEvents observer, string productName)
        {
            if (!m_observers.ContainsKey(productName))
                m_observers[productName] = new List<IProductEvents>();
            if (!m_observers[productName].Contains(observer))
                m_observers[productName].Add(observer);
        }

        public void RemoveObserver(IProductEvents observer, string productName)
        {
            if (m_observers.ContainsKey(productName))
                m_observers[productName].Remove(observer);
        }

        /// <summary>
        /// The outcome arrives later through the store manager's events, not as a return value.
        /// </summary>
        public void RequestPurchase(string productName, E_Currency currency, int price)
        {
            m_productStoreManager.PurchaseProduct(productName);
        }

        public void RequestRestore()
        {
            m_productStoreManager.RestorePurchases();
        }

        private void OnPurchaseSuccessful(StoreTransactionInfo info)
        {
            string productName = info.productName;
            // Null when the store id matched no StoreItem; such purchases are ignored here.
            if (productName == null)
                return;
            // Consumption is requested before observers hear of the purchase.
            if (m_consumable.Exists(v => v.name == productName))
                m_productStoreManager.ConsumeProduct(productName);
            Notify(productName, o => o.OnProductUpdated(new ProductInfo(productName), E_UpdateReason.BoughtMoney));
        }

        private void Notify(string productName, System.Action<IProductEvents> notification)
        {
            if (m_observers.ContainsKey(productName))
                new List<IProductEvents>(m_observers[productName]).ForEach(notification);
        }
    }
}
