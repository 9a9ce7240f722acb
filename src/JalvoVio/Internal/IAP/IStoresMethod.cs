namespace JalvoVio.Internal.IAP
{
    // One platform store (Google Play billing, App Store, or the editor's dummy); it reports back
    // to the ProductStoreManager on the same GameObject.
    public interface IStoresMethod
    {
        bool p_IsConnected { get; }
        void ConnectToStore();
        void PurchaseProduct(string storeId);
        void ConsumeProduct(string storeId);
        void RestorePurchases();
    }
}
