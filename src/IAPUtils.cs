/*
 * Turns store-kit purchase events into game rewards. Awake stores the instance, and InitIAPUtils
 * then subscribes its handlers to EasyStoreKit's events. Purchases and restores both go through
 * ProcessSuc, which looks up the product by its store id and applies each "Kind:arg" reward from
 * productParam1. Failures and cancellations only notify the purchase panel, and only while it is
 * open. Soul rewards that arrive outside the main home scene are stored through AddPurchasedItem
 * instead of being paid.
 */
using UnityEngine;
using System.Collections.Generic;
using EnumDefine;

public class IAPUtils : MonoBehaviour {

    /// <summary>
    /// Set in Awake; null before that, and the last instance to wake wins.
    /// </summary>
    public static IAPUtils instance;
    StoreKitProduct[] productList;
    public bool canIAP = true;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Handlers are added with +=, so each extra call adds another subscription and every event
    /// then runs once more per call.
    /// </summary>
    public static void InitIAPUtils() {
        instance.ConfigureStoreKitEvents();
    }

    void ConfigureStoreKitEvents() {
        UnityEngine.Debug.LogError("Configure store kit events");
        EasyStoreKit.productsLoadedEvent += ProductsLoaded;
        EasyStoreKit.transactionPurchasedEvent += TransactionPurchased;
        EasyStoreKit.transactionFailedEvent += TransactionFailed;
        EasyStoreKit.transactionRestoredEvent += TransactionRestored;
        EasyStoreKit.transactionCancelledEvent += TransactionCancelled;
        EasyStoreKit.restoreCompletedEvent += RestoreCompleted;
        EasyStoreKit.restoreFailedEvent += RestoreFailed;
    }

    // Event Handling --------

    void ProductsLoaded(StoreKitProduct[] products) {
        productList = products;
    }

   public void TransactionPurchased(string productIdentifier) {
        ProcessSuc(productIdentifier, false);
    }

    // Pays the soul of a purchase that was kept for the main hall; its other rewards were granted at once.
    public void DeliverPurchasedSoul(string productIdentifier) {
        ProcessSuc(productIdentifier, true);
    }

    public void TransactionFailed(string productIdentifier, string errorMessage) {
        if(UIManager.instance.purchasePanel.gameObject.activeSelf) {
            UIManager.instance.purchasePanel.OnBuyItemCallback(false, productIdentifier, errorMessage);
        }
    }

    /// <summary>
    /// Restored transactions are granted exactly like new purchases.
    /// </summary>
    void TransactionRestored(string productIdentifier) {
        ProcessSuc(productIdentifier, false);
    }

    void TransactionCancelled(string productIdentifier) {
        if(UIManager.instance.purchasePanel.gameObject.activeSelf) {
            UIManager.instance.purchasePanel.OnBuyItemCallback_Cancel();
        }
    }

    /// <summary>
    /// Restore completion and restore failure are ignored.
    /// </summary>
    void RestoreCompleted() {}

    void RestoreFailed(string errorMessage) {}

    /// <summary>
    /// Scans the whole product list without stopping at the first match, so every product sharing
    /// the store id is granted. isSoulOnly limits the grant to AddSoul rewards.
    /// </summary>
    void ProcessSuc(string productIdentifier, bool isSoulOnly) {
        UnityEngine.Debug.Log("Process puchase suc : " + productIdentifier);
        for(int i = 0; i < StaticDataManager.storeProductLib.productList.Length; i++) {
            if(productIdentifier == StaticDataManager.storeProductLib.productList[i].netProductId) {
                // Product 101100 sets and saves isBuy100Soul on every call, including soul-only
                // deliveries.
                if (StaticDataManager.storeProductLib.productList[i].productId == 101100) {
                    RuntimeDataManager.worldData.isBuy100Soul = true;
                    RuntimeDataManager.worldData.SaveRuntimeData();
                }

                // Rewards are split on ':' into kind and arguments; for example "Item:3:10" adds
                // 10 of item 3.
                string[] reward = DataUtils.SplitStringToStringList(StaticDataManager.storeProductLib.productList[i].productParam1);
                for(int j = 0; j < reward.Length; j++) {
                    string[] paramTemp = reward[j].Split(':');
                    if (isSoulOnly && paramTemp[0] != "AddSoul") continue;
                    switch(paramTemp[0]) {
                        case "AddSoul":
                            int addValue = Fun.GetInt(paramTemp[1]);
                            // The soul is paid only in the MainHome scene with a live main player,
                            // as a new total: 120 current plus 50 bought sets 170 on the player
                            // and in saved data.
                            if (Application.loadedLevelName.Contains("MainHome") && CombatFieldInfo.instance.mainPlayer != null) {
                                int curSoul = CombatFieldInfo.instance.mainPlayer.soul;
                                curSoul += addValue;
                                UnityEngine.Debug.Log("buy value : " + addValue);
                                UnityEngine.Debug.Log("buy suc : " + curSoul);
                                CombatFieldInfo.instance.mainPlayer.SetSoul(curSoul);
                                RuntimeDataManager.worldData.SetCurSoul(curSoul, true);

                                UIManager.instance.purchasePanel.gameObject.SetActive(true);
                                UIManager.instance.purchasePanel.OnBuyItemCallback(true, productIdentifier, string.Empty);
                            } else {
                                // No panel callback is made in this case; the purchase is only
                                // recorded.
                                RuntimeDataManager.worldData.AddPurchasedItem(productIdentifier);
                            }
                            break;
                        case "UnlockEquip":
                            // Enum.Parse throws if the argument is not an ENUM_EquipType name.
                            ENUM_EquipType newEquipType = (ENUM_EquipType)System.Enum.Parse(typeof(ENUM_EquipType), paramTemp[1]);
                            RuntimeDataManager.equipData.UnlockEquipType(newEquipType);
                            RuntimeDataManager.UpdateUserData(false, false, true);
                            // The panel is shown before the callback, so success is displayed even
                            // if it was closed.
                            UIManager.instance.purchasePanel.gameObject.SetActive(true);
                            UIManager.instance.purchasePanel.OnBuyItemCallback(true, productIdentifier, string.Empty);
                            break;
                        case "UnlockPet":
                            int unlockPetId = Fun.GetInt(paramTemp[1]);
                            RuntimeDataManager.petData.UnlockPet(unlockPetId);
                            RuntimeDataManager.UpdateUserData(false, false, false, false, false, false, true);
                            UIManager.instance.purchasePanel.gameObject.SetActive(true);
                            UIManager.instance.purchasePanel.OnBuyItemCallback(true, productIdentifier, string.Empty);
                            break;
                        case "UnlockHairStyle":
                            RuntimeDataManager.worldData.UnlockHair();
                            RuntimeDataManager.UpdateUserData(false, true, true, true, true, true, true, true);
                            UIManager.instance.purchasePanel.gameObject.SetActive(true);
                            UIManager.instance.purchasePanel.OnBuyItemCallback(true, productIdentifier, string.Empty);
                            break;
                        case "Item":
                            int itemId = Fun.GetInt(paramTemp[1]);
                            int itemCount = Fun.GetInt(paramTemp[2]);
                            RuntimeData_ResourceItem itemData = RuntimeDataManager.resouceItemData;
                            List<Vec2> purchaseList = new List<Vec2>();
                            purchaseList.Add(new Vec2(itemId, itemCount));
                            itemData.AddResource(purchaseList);
                            RuntimeDataManager.UpdateUserData(false, false, false, true, false, false, false);
                            UIManager.instance.purchasePanel.gameObject.SetActive(true);
                            UIManager.instance.purchasePanel.OnBuyItemCallback(true, productIdentifier, string.Empty);
                            break;
                    }
                }
            }
        }
    }
}
