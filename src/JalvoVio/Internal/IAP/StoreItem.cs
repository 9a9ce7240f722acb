using System;

namespace JalvoVio.Internal.IAP
{
    // A product as the store lists it: the game's product name and the store's product id.
    [Serializable]
    public class StoreItem
    {
        public string name;
        public string storeId;
    }
}
