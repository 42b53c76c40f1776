// Stand-in for Unity IAP (UnityEngine.Purchasing): what Purchaser calls. A billing stand-in:
// the store initialises, and every purchase answers unpaid (declined), unless a test's own call
// through StandIns.Store marks the next one paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable }
    public enum PurchaseFailureReason { PurchasingUnavailable, UserCancelled, PaymentDeclined, ProductUnavailable }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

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

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static bool nextPurchasePaid;

        class Controller : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            internal List<ProductDefinition> products;
            public void InitiatePurchase(string productId)
            {
                // This settles the purchase at once, with no store screen. An id missing from the
                // builder still gets a bare definition here, where Unity IAP fails the purchase as
                // unavailable. The result ProcessPurchase returns is ignored, where Unity IAP
                // delivers a Pending purchase again.
                var product = new Product { definition = products.Find(p => p.id == productId) ?? new ProductDefinition { id = productId } };
                bool paid = nextPurchasePaid;
                nextPurchasePaid = false;
                if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        /// <summary>
        /// This calls OnInitialized before returning, where Unity IAP reports initialisation later.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new Controller { listener = listener, products = builder.products };
            listener.OnInitialized(controller, controller);
        }
    }
}
