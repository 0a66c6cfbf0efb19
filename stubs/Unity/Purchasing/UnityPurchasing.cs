// Stand-in for Unity IAP (UnityEngine.Purchasing; no app store is reached): the store knows the
// products the game configures and answers a frame later, as the real store answers
// asynchronously. Every purchase is declined (unpaid) unless a test's own call sets storePays;
// only then does ProcessPurchase get a Google Play style receipt, which nothing has signed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Unity IAP's ProductType also has NonConsumable and Subscription; this stub has only
    /// Consumable.
    /// </summary>
    public enum ProductType { Consumable }
    /// <summary>
    /// Unity IAP also has Complete, which finishes a purchase at once; in this stub ProcessPurchase
    /// can only answer Pending.
    /// </summary>
    public enum PurchaseProcessingResult { Pending }
    public enum PurchaseFailureReason { ExistingPurchasePending, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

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
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider { }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    /// <summary>Filled by a store from its catalogue; the stand-in has none, so it stays empty.</summary>
    public class ProductMetadata
    {
        public string localizedTitle, localizedPriceString, localizedDescription, isoCurrencyCode;
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
        public string receipt, transactionID;
        public bool hasReceipt { get { return receipt != null; } }
    }

    public class ProductCollection
    {
        public Product[] all;
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// This stub ignores the module argument; in Unity IAP it selects the store that the
        /// builder configures.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>False: the store declines every payment. Only a test's own call sets it.</summary>
        public static bool storePays;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products.Select(d => new Product { definition = d }).ToArray());
            PlayerLoop.Delay(0, () =>
            {
                if (store.products.all.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }
    }

    /// <summary>The store after initialisation; a paid purchase stays pending until confirmed.</summary>
    class Store : IStoreController, IExtensionProvider
    {
        readonly IStoreListener listener;
        readonly HashSet<Product> pending = new HashSet<Product>();
        public ProductCollection products { get; }

        public Store(IStoreListener listener, Product[] all) { this.listener = listener; products = new ProductCollection { all = all }; }

        public void InitiatePurchase(Product product)
        {
            Console.WriteLine("[store] purchase " + product.definition.id + (UnityPurchasing.storePays ? ": paid" : ": unpaid"));
            PlayerLoop.Delay(0, () =>
            {
                if (pending.Contains(product)) listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                else if (!UnityPurchasing.storePays) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                else
                {
                    product.transactionID = Guid.NewGuid().ToString("N");
                    string json = JsonSerializer.Serialize(new { orderId = product.transactionID, productId = product.definition.id });
                    string payload = JsonSerializer.Serialize(new { json, signature = "" });
                    product.receipt = JsonSerializer.Serialize(new { Store = "GooglePlay", TransactionID = product.transactionID, Payload = payload });
                    pending.Add(product);
                    // The returned result is ignored, so the purchase stays pending until
                    // ConfirmPendingPurchase, which is what Unity IAP does for a Pending result.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
            });
        }

        public void ConfirmPendingPurchase(Product product)
        {
            pending.Remove(product);
            Console.WriteLine("[store] purchase " + product.definition.id + " completed");
        }
    }
}
