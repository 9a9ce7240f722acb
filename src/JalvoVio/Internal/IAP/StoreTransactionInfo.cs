namespace JalvoVio.Internal.IAP
{
    public class StoreTransactionInfo
    {
        // The game's product name, set by ProductStoreManager from productIdentifier (the store id).
        public string productName;
        public string productIdentifier;
        public string transactionIdentifier;
        public string base64EncodedTransactionReceipt;
    }
}
