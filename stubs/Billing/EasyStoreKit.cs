// Stand-in for the EasyStoreKit iOS StoreKit plugin: its events, which nothing on this machine raises (no StoreKit here).
using System;

public class StoreKitProduct
{
    public string productIdentifier, title, description, price, currencySymbol, currencyCode, formattedPrice;
}

public static class EasyStoreKit
{
    public static event Action<StoreKitProduct[]> productsLoadedEvent;
    public static event Action<string> transactionPurchasedEvent;
    public static event Action<string, string> transactionFailedEvent;
    public static event Action<string> transactionRestoredEvent;
    public static event Action<string> transactionCancelledEvent;
    public static event Action restoreCompletedEvent;
    public static event Action<string> restoreFailedEvent;
}
