// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that answers every purchase unpaid; only a test's own SetPaidForTest call makes one paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        static readonly HashSet<string> _paidForTest = new HashSet<string>();

        static UnityPurchasing()
        {
            UnityHost.Host.TornDown += () => _paidForTest.Clear();
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Calls OnInitialized before returning, while Unity IAP initializes asynchronously and
            // reports back later.
            listener.OnInitialized(new StoreController(listener, builder.ProductIds), new ExtensionProvider());
        }

        /// <summary>Test use only: the next purchase of this product is paid.</summary>
        public static void SetPaidForTest(string productId)
        {
            _paidForTest.Add(productId);
        }

        class StoreController : IStoreController
        {
            readonly IStoreListener _listener;
            readonly HashSet<string> _productIds;

            public StoreController(IStoreListener listener, HashSet<string> productIds)
            {
                _listener = listener;
                _productIds = productIds;
            }

            public void InitiatePurchase(string productId)
            {
                Product product = new Product(productId);
                // Answers at once, with no store dialog. An unknown id fails as
                // ProductUnavailable, a SetPaidForTest mark is used up by one ProcessPurchase, and
                // anything else fails as PaymentDeclined.
                if (!_productIds.Contains(productId))
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                else if (_paidForTest.Remove(productId))
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                else
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        class ExtensionProvider : IExtensionProvider { }
    }

    public class ConfigurationBuilder
    {
        internal readonly HashSet<string> ProductIds = new HashSet<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ProductIds.Add(id);
            return this;
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }
}
