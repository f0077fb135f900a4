// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that initializes with the configured products but
// never takes money - every purchase fails with PurchasingUnavailable and restore finds nothing.
// StandardPurchasingModule.TestPaid is for tests only: while it is set, a purchase of a known product succeeds and
// the listener's ProcessPurchase is called.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum AppStore { GooglePlay, SamsungApps, CloudMoolah }
    public enum InitializationFailureReason { NoProductsAvailable }
    public enum PurchaseProcessingResult { Complete }
    public enum RestoreTransactionIDState { RestoreFailed, NotKnown }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled,
        PaymentDeclined, DuplicateTransaction, Unknown
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class MacAppStore { public const string Name = "MacAppStore"; }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController { }
    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IMicrosoftExtensions : IStoreExtension { void RestoreTransactions(); }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface ISamsungAppsExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IMoolahExtension : IStoreExtension { void RestoreTransactionID(Action<RestoreTransactionIDState> result); }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedTitle) { this.localizedTitle = localizedTitle; }
        public string localizedTitle { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
        }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> idsByStore = new Dictionary<string, string>();
        public void Add(string id, string store) { idsByStore[store] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return idsByStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        // Tests only: makes purchases succeed. The game never sets it.
        public static bool TestPaid;

        public static StandardPurchasingModule Instance() { return instance; }
        public AppStore appStore { get; set; } = AppStore.GooglePlay;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new PurchasingStore(listener);
            foreach (var definition in builder.products) store.AddProduct(definition);
            listener.OnInitialized(store, store);
        }
    }

    // The store behind every listener: knows its products, refuses payment unless a test set TestPaid.
    internal class PurchasingStore : IStoreController, IExtensionProvider,
        IMicrosoftExtensions, IAppleExtensions, ISamsungAppsExtensions, IMoolahExtension
    {
        readonly IStoreListener listener;
        readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        internal PurchasingStore(IStoreListener listener) { this.listener = listener; }

        internal void AddProduct(ProductDefinition definition)
        {
            if (!products.ContainsKey(definition.id)) products.Add(definition.id, new Product(definition));
        }

        public void InitiatePurchase(string productId)
        {
            if (productId == null || !products.TryGetValue(productId, out var product))
            {
                listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!StandardPurchasingModule.TestPaid)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                return;
            }
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension { return this is T extension ? extension : default(T); }

        public void RestoreTransactions() { }
        public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(false); }
        public void RestoreTransactionID(Action<RestoreTransactionIDState> result) { if (result != null) result(RestoreTransactionIDState.RestoreFailed); }
    }
}
