using System;

namespace JalvoVio.Internal.IAP
{
    public static class ProductModel
    {
        // A product of the game, by the name that the store items and the observers use.
        [Serializable]
        public class Item
        {
            public string name;
        }
    }
}
