// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers every purchase unpaid (UserCancelled) on a later frame; only a test may make the next one pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString = "", localizedTitle = "", localizedDescription = "", isoCurrencyCode = "";
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        /// <summary>
        /// Metadata stays blank with price 0 here, where Unity IAP fills it from the store during
        /// initialisation.
        /// </summary>
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); availableToPurchase = true; }
    }

    public class ProductCollection
    {
        readonly List<Product> list = new List<Product>();
        public Product[] all { get { return list.ToArray(); } }
        public HashSet<Product> set { get { return new HashSet<Product>(list); } }
        internal void Add(Product p) { list.Add(p); }
        public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
        public Product WithStoreSpecificID(string id) { return list.Find(p => p.definition.storeSpecificId == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        /// <summary>
        /// Both module arguments are ignored here, unlike Unity IAP, which builds its stores from
        /// them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Tests only: the next purchase this store answers is paid, then the flag clears.
        public static bool testPaysNext;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener);
            foreach (ProductDefinition d in builder.products) store.products.Add(new Product(d));
            ServiceAnswers.Later(() =>
            {
                if (builder.products.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            internal readonly ProductCollection products = new ProductCollection();
            int transactions;
            ProductCollection IStoreController.products { get { return products; } }
            internal Store(IStoreListener listener) { this.listener = listener; }
            public T GetExtension<T>() where T : IStoreExtension { return default(T); }
            /// <summary>
            /// Does nothing here; in Unity IAP it completes a purchase that ProcessPurchase left
            /// Pending.
            /// </summary>
            public void ConfirmPendingPurchase(Product product) { }
            public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }

            public void InitiatePurchase(Product product)
            {
                if (product == null) return;
                bool pays = testPaysNext;
                testPaysNext = false;
                ServiceAnswers.Later(() =>
                {
                    if (!pays) { listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled); return; }
                    product.transactionID = "GPA.test." + (++transactions);
                    product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\"}";
                    // The returned result is ignored here, so a Pending answer is never held open,
                    // whereas Unity IAP keeps it until ConfirmPendingPurchase.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }
        }
    }
}
