// Stand-in for the Unity IAP plug-in: a billing stand-in. It initialises with the products asked
// for; every purchase answers unpaid (OnPurchaseFailed with PaymentDeclined); restore restores
// nothing. Only a test's own call to StandInStoreController.PayNextPurchaseForTest() makes the next
// purchase pay.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();
        public void Add(string id, string store) { ids.Add(new KeyValuePair<string, string>(store, id)); }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id; this.storeSpecificId = storeSpecificId; this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// Always true and never a receipt here, while Unity IAP reads both from the store's
        /// product data and from earlier purchases.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return false; } }
        public Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        readonly List<Product> all = new List<Product>();
        internal void Add(Product p) { all.Add(p); }
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = id;
            foreach (var kv in storeIDs) if (kv.Key == GooglePlay.Name) storeId = kv.Value;
            products.Add(new ProductDefinition(id, storeId, type));
            return this;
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

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StandInStoreController(listener);
            foreach (ProductDefinition d in builder.products) controller.products.Add(new Product(d));
            // Reports success at once, inside Initialize, and never calls OnInitializeFailed;
            // Unity IAP answers later from the store and can fail.
            listener.OnInitialized(controller, new StandInExtensions());
        }
    }

    public class StandInStoreController : IStoreController
    {
        static bool payNext;
        readonly IStoreListener listener;
        readonly ProductCollection collection = new ProductCollection();

        internal StandInStoreController(IStoreListener listener) { this.listener = listener; }

        /// <summary>
        /// TEST-ONLY: makes the next InitiatePurchase pay (ProcessPurchase) instead of being declined.
        /// Only a test's own code may call this; no start, setting or environment variable does.
        /// </summary>
        public static void PayNextPurchaseForTest() { payNext = true; }

        public ProductCollection products { get { return collection; } }

        /// <summary>
        /// Unless PayNextPurchaseForTest was called, this declines without asking any store; the
        /// result ProcessPurchase returns is ignored, so Pending does not keep a purchase waiting
        /// as it does in Unity IAP.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            if (payNext)
            {
                payNext = false;
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }

    // Restore finishes and restores nothing (no product gets a receipt).
    public class StandInExtensions : IExtensionProvider, IAppleExtensions
    {
        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
        /// <summary>
        /// Reports success at once without replaying any purchase, while Unity IAP sends each
        /// restored purchase to ProcessPurchase.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(true); }
    }
}
