namespace JalvoVio.Internal.IAP
{
    // The product that an IProductEvents notification is about.
    public class ProductInfo
    {
        public readonly string name;

        public ProductInfo(string name)
        {
            this.name = name;
        }
    }
}
