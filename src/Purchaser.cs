/*
 * Creates itself lazily as a singleton and initializes Unity IAP once. InitializePurchasing must
 * reach OnInitialized before BuyItemByProductID can start a purchase. Every failure path,
 * including an uninitialized store and an unavailable product, reports to
 * IAPUtils.TransactionFailed, so the caller always gets a result.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Google Play billing through Unity IAP: registers every store product by its netProductId and
/// reports each purchase result to IAPUtils.
/// </summary>
public class Purchaser : IStoreListener {
    static Purchaser _instance;
    public static Purchaser instance {
        get {
            if (_instance == null) {
                _instance = new Purchaser();
            }
            return _instance;
        }
    }

    IStoreController storeController;
    IExtensionProvider storeExtensionProvider;
    /// <summary>
    /// Set while Initialize is pending, so a second call before the callback does not start another
    /// initialization; either callback clears it.
    /// </summary>
    bool isInitializing;

    public bool IsInitialized() {
        // Both references arrive together in OnInitialized, so being ready means initialization
        // succeeded.
        return storeController != null && storeExtensionProvider != null;
    }

    public void InitializePurchasing() {
        if (IsInitialized() || isInitializing) {
            return;
        }
        isInitializing = true;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < StaticDataManager.storeProductLib.productList.Length; i++) {
            string id = StaticDataManager.storeProductLib.productList[i].netProductId;
            // Products without a store id are left out of the catalog. Each registered one is
            // consumable, so it can be bought again.
            if (!string.IsNullOrEmpty(id)) {
                builder.AddProduct(id, ProductType.Consumable);
            }
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyItemByProductID(string productId) {
        if (!IsInitialized()) {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            IAPUtils.instance.TransactionFailed(productId, "Not initialized");
            return;
        }
        Product product = storeController.products.WithID(productId);
        if (product != null && product.availableToPurchase) {
            Debug.Log("Purchasing product asychronously: " + product.definition.id);
            storeController.InitiatePurchase(product);
        } else {
            Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            IAPUtils.instance.TransactionFailed(productId, "Product not available");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        isInitializing = false;
        storeController = controller;
        storeExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        // Clearing the flag lets InitializePurchasing be called again after a failure.
        isInitializing = false;
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        Debug.Log("ProcessPurchase: PASS. Product: " + args.purchasedProduct.definition.id);
        IAPUtils.instance.TransactionPurchased(args.purchasedProduct.definition.id);
        // Returning Complete tells Unity IAP the purchase is done, so it is not delivered again;
        // the grant has already been passed to TransactionPurchased.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Reports by definition.id to match the id used for buying, while the log shows the
        // store-specific id.
        IAPUtils.instance.TransactionFailed(product.definition.id, failureReason.ToString());
    }
}
