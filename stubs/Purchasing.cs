// Stand-in for Unity In-App Purchasing (UnityEngine.Purchasing), the billing service. Its store
// reports the three products with its own prices and answers every purchase unpaid: the listener
// hears OnPurchaseFailed, never ProcessPurchase. Nothing here grants a purchase.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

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
    }

    public interface IPurchasingModule
    {
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary>A product's id in each store.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                byStore[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public T Configure<T>() { return (T)(object)this; }

        public void SetPublicKey(string key) { }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the Google Play id is kept, even when an Apple id is also given; Unity IAP
            // picks the id of the store it runs on.
            string storeSpecificId = storeIDs.Where(p => p.Key == GooglePlay.Name).Select(p => p.Value).FirstOrDefault() ?? id;
            definitions.Add(new ProductDefinition(id, storeSpecificId));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }

        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }

        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }

        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            // Always true in this stub; in Unity IAP, the store decides this value.
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(IEnumerable<Product> products) { all = products.ToArray(); }

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public static class UnityPurchasing
    {
        /// <summary>The stand-in store's prices, by product id.</summary>
        static readonly Dictionary<string, string> prices = new Dictionary<string, string>
        {
            { "gem10", "¥120" }, { "gem30", "¥360" }, { "metalMode", "¥240" }
        };

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialization finishes inside this call, and OnInitialized runs before it returns,
            // whereas Unity IAP answers asynchronously. A product missing from prices is listed at
            // ¥0.
            List<Product> products = builder.definitions.Select(d => new Product(d, new ProductMetadata(prices.TryGetValue(d.id, out string price) ? price : "¥0"))).ToList();
            listener.OnInitialized(new Store(listener, new ProductCollection(products)), new Store(listener, null));
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;

            public ProductCollection products { get; }

            internal Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("store: " + product.definition.storeSpecificId + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
