// Stand-in for the store (UnityEngine.Purchasing): it knows the products the game adds, none of
// them owned, and answers every purchase unpaid. Only a test's own call marks a product owned
// (owned, before the store starts) or makes the store pay (Pay).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
        public bool hasReceipt;
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id }, hasReceipt = UnityPurchasing.owned.Contains(id) });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static string[] owned = new string[0];
        static IStoreListener listener;
        static Store store;

        public static void Initialize(IStoreListener storeListener, ConfigurationBuilder builder)
        {
            listener = storeListener;
            store = new Store { products = builder.products };
            // OnInitialized runs before Initialize returns and never fails. Unity IAP calls back
            // later, once the store answers.
            listener.OnInitialized(store, store);
        }

        /// <summary>For tests only: the store pays for the product.</summary>
        public static PurchaseProcessingResult Pay(string productId)
        {
            return listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = store.products.WithID(productId) });
        }

        class Store : IStoreController, IExtensionProvider
        {
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                // Fails at once as declined, with no store dialog. Only Pay ever completes a
                // purchase.
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            // No store-specific extension: this store is no Apple store.
            public T GetExtension<T>()
            {
                return default(T);
            }
        }
    }
}
