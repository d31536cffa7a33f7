// Billing stand-in for Unity IAP (UnityEngine.Purchasing), written from this game's calls: the store
// initialises with the products the game configures, each with a plain price; every purchase answers
// unpaid (OnPurchaseFailed), no product has a receipt. Answers come at the next frame, as a store's do.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>The stand-in's switch, for tests only: a test's own call may make purchases answer paid.</summary>
    public static class StandInStore
    {
        public static bool AnswerPaid;

        static readonly List<Action> pending = new List<Action>();
        static bool hooked;

        internal static void NextFrame(Action answer)
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.BeforeUpdate += RunPending;
                EngineLoop.Resetting += pending.Clear;
            }
            pending.Add(answer);
        }

        static void RunPending()
        {
            if (pending.Count == 0) return;
            Action[] now = pending.ToArray();
            pending.Clear();
            foreach (Action answer in now) answer();
        }
    }

    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>Store-specific ids of a product: store name -> id.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) ids[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return ids.GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }

        internal ProductMetadata(string title)
        {
            // Fixed values for every product; Unity IAP fills them in from the store.
            localizedPriceString = "$0.99";
            localizedTitle = title;
            localizedDescription = string.Empty;
            isoCurrencyCode = "USD";
            localizedPrice = 0.99m;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true here; Unity IAP takes this from the store's answer.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return receipt != null; } }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
        }
    }

    public class ProductCollection
    {
        readonly Product[] products;

        internal ProductCollection(Product[] products) { this.products = products; }

        public Product[] all { get { return products; } }

        public Product WithID(string id)
        {
            foreach (Product p in products)
                if (p.definition.id == id) return p;
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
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

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule first)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = id;
            foreach (KeyValuePair<string, string> pair in storeIDs)
                if (pair.Key == GooglePlay.Name) storeSpecificId = pair.Value;
            products.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition d in builder.products) products.Add(new Product(d));
            StandInStoreController controller = new StandInStoreController(listener, new ProductCollection(products.ToArray()));
            StandInStore.NextFrame(() => listener.OnInitialized(controller, controller));
        }
    }

    /// <summary>The store and its extensions as the stand-in answers them.</summary>
    class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        int orders;

        public StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (!StandInStore.AnswerPaid)
            {
                Debug.Log("[store] purchase not paid: " + product.definition.id);
                StandInStore.NextFrame(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled));
                return;
            }
            orders++;
            string receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"standin." + orders + "\",\"Payload\":\"" + product.definition.id + "\"}";
            Debug.Log("[store] purchase paid: " + product.definition.id);
            StandInStore.NextFrame(() =>
            {
                // A consumable's receipt is held only while the purchase is being processed.
                product.receipt = receipt;
                // The result is ignored. In Unity IAP, Pending makes it offer the purchase again
                // until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
                // Cleared for every product type, unlike Unity IAP, which keeps the receipt of a
                // non-consumable or subscription.
                product.receipt = null;
            });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Nothing was bought before, so nothing is restored.
            StandInStore.NextFrame(() => callback(true));
        }
    }
}
