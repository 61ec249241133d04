// Stand-in for Unity IAP (UnityEngine.Purchasing): the listener, controller, product and result types the store glue uses.
namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public enum ProductType { Consumable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    /// <summary>
    /// Only Complete is defined, while Unity IAP also has Pending, so no purchase can be left
    /// awaiting confirmation here.
    /// </summary>
    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public class ProductDefinition
    {
        public string id { get; private set; }

        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }

        public Product(string id) { definition = new ProductDefinition(id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }
}
