// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: it initializes at once,
// every purchase fails as unpaid and a restore finds nothing. Only test code may make it pay, by
// setting pays or owned.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController { void InitiatePurchase(string productId); }
    public interface IStoreExtension { }
    public interface IGooglePlayStoreExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store's answer to a purchase: unpaid, unless a test says otherwise.</summary>
        public static Func<string, bool> pays = id => false;
        /// <summary>What the store finds on a restore: nothing, unless a test says otherwise.</summary>
        public static Func<IEnumerable<string>> owned = () => new string[0];

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
        {
            public IStoreListener listener;
            public List<ProductDefinition> products;

            Product Find(string id)
            {
                // An id never added to the builder still comes back as a consumable product, where
                // Unity IAP fails the purchase of an unknown product.
                return new Product { definition = products.FirstOrDefault(p => p.id == id) ?? new ProductDefinition(id, ProductType.Consumable) };
            }

            public void InitiatePurchase(string productId)
            {
                Debug.Log("Billing: purchase " + productId);
                // The Pending or Complete result is dropped, so nothing stays pending; Unity IAP
                // keeps a pending purchase until it is confirmed.
                if (pays(productId)) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = Find(productId) });
                else listener.OnPurchaseFailed(Find(productId), PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("Billing: restore");
                foreach (var id in owned().ToList())
                    if (products.Any(p => p.id == id && p.type == ProductType.NonConsumable))
                        listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = Find(id) });
                callback(true);
            }
        }
    }
}
