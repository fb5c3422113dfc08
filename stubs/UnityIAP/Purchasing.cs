// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers every purchase unpaid unless a test approves it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>Store-specific ids of one product: store name to id.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) ids[store] = id;
        }

        internal string Get(string store)
        {
            string id;
            return store != null && ids.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> products = new List<Product>();

        internal void Add(Product product)
        {
            products.Add(product);
        }

        public Product[] all
        {
            get { return products.ToArray(); }
        }

        public Product WithID(string id)
        {
            foreach (Product product in products)
            {
                if (product.definition.id == id) return product;
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule module = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return module;
        }
    }

    public class ConfigurationBuilder
    {
        readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // Both module arguments are ignored here, unlike Unity, which sets up the store from
            // them.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = storeIDs != null ? storeIDs.Get(CurrentStore()) : null;
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, storeId ?? id));
            return this;
        }

        internal List<ProductDefinition> Definitions
        {
            get { return definitions; }
        }

        static string CurrentStore()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android: return GooglePlay.Name;
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.OSXPlayer: return AppleAppStore.Name;
                default: return null;
            }
        }
    }

    public static class UnityPurchasing
    {
        static StoreController store;

        /// <summary>Answers the listener's OnInitialized at once with the configured products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            store = new StoreController(listener, builder.Definitions);
            // Unity answers asynchronously, after the store replies, rather than at once.
            listener.OnInitialized(store, store);
        }

        /// <summary>For tests only: the store approves a purchase of the configured product with
        /// this id and sends it to the initialized listener's ProcessPurchase. Answers false when
        /// the store is not initialized or has no such product.</summary>
        public static bool ApprovePurchase(string productId)
        {
            Product product = store != null ? store.products.WithID(productId) : null;
            if (product == null)
            {
                Debug.LogWarning("UnityPurchasing.ApprovePurchase: no configured product '" + productId + "'");
                return false;
            }
            try
            {
                // The listener's result is dropped, so a Pending answer is never delivered again,
                // whereas Unity keeps pending purchases and delivers them again until they are
                // confirmed.
                store.listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal readonly IStoreListener listener;
            readonly ProductCollection collection = new ProductCollection();

            internal StoreController(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                foreach (ProductDefinition definition in definitions) collection.Add(new Product(definition));
            }

            public ProductCollection products
            {
                get { return collection; }
            }

            public void InitiatePurchase(Product product)
            {
                Product known = product != null ? collection.WithID(product.definition.id) : null;
                // No payment is ever taken here: every purchase comes back unpaid.
                listener.OnPurchaseFailed(product, known != null
                    ? PurchaseFailureReason.PaymentDeclined
                    : PurchaseFailureReason.ProductUnavailable);
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T ? (T)(object)this : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                // Nothing was ever bought here, so there is nothing to restore.
                if (callback != null) callback(false);
            }
        }
    }
}
