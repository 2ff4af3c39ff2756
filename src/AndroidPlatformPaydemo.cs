using UnityEngine;

/// <summary>
/// MiGu billing glue: StartPay bills the product's MiGu pay code under an order tag and reports the
/// result to IAPUtils. Tags awaiting a result are kept in PlayerPrefs so TryRepairPay can ask the
/// bridge again after a restart and deliver what was paid.
/// </summary>
public static class AndroidPlatformPaydemo {
    const string PREFS_PENDINGPAY = "MIGU_PENDINGPAY";

    public static void StartPay(string miguIdx, string orderTag) {
        AddPending(miguIdx, orderTag);
        AndroidPlatformPay.StartBilling(miguIdx, orderTag, OnBillingResult);
    }

    public static void TryRepairPay() {
        string[] pending = DataUtils.SplitStringToStringList(PlayerPrefs.GetString(PREFS_PENDINGPAY, string.Empty));
        for (int i = 0; i < pending.Length; i++) {
            string[] pair = pending[i].Split(':');
            if (pair.Length == 2) {
                AndroidPlatformPay.QueryBilling(pair[1], OnRepairResult);
            }
        }
    }

    static void OnBillingResult(int result, string orderTag) {
        string netProductId = RemovePending(orderTag);
        if (netProductId == null) {
            return;
        }
        if (result == AndroidPlatformPay.BILLING_SUCCESS) {
            IAPUtils.instance.TransactionPurchased(netProductId);
        } else {
            IAPUtils.instance.TransactionFailed(netProductId, result == AndroidPlatformPay.BILLING_CANCELLED ? "Cancelled" : "Failed");
        }
    }

    static void OnRepairResult(int result, string orderTag) {
        if (result == AndroidPlatformPay.BILLING_SUCCESS) {
            string netProductId = RemovePending(orderTag);
            if (netProductId != null) {
                IAPUtils.instance.TransactionPurchased(netProductId);
            }
        } else if (result == AndroidPlatformPay.BILLING_FAILED || result == AndroidPlatformPay.BILLING_CANCELLED) {
            RemovePending(orderTag);
        }
    }

    static void AddPending(string miguIdx, string orderTag) {
        PlayerPrefs.SetString(PREFS_PENDINGPAY, PlayerPrefs.GetString(PREFS_PENDINGPAY, string.Empty) + "[" + miguIdx + ":" + orderTag + "]");
        PlayerPrefs.Save();
    }

    // Returns the netProductId of the removed order, or null if the tag was not pending.
    static string RemovePending(string orderTag) {
        string[] pending = DataUtils.SplitStringToStringList(PlayerPrefs.GetString(PREFS_PENDINGPAY, string.Empty));
        string rest = string.Empty;
        string miguIdx = null;
        for (int i = 0; i < pending.Length; i++) {
            if (pending[i].EndsWith(":" + orderTag)) {
                miguIdx = pending[i].Substring(0, pending[i].Length - orderTag.Length - 1);
            } else {
                rest += "[" + pending[i] + "]";
            }
        }
        PlayerPrefs.SetString(PREFS_PENDINGPAY, rest);
        PlayerPrefs.Save();
        if (miguIdx == null) {
            return null;
        }
        StaticData_ProductItem[] products = StaticDataManager.storeProductLib.productList;
        for (int i = 0; i < products.Length; i++) {
            if (products[i].miguIdx == miguIdx) {
                return products[i].netProductId;
            }
        }
        return null;
    }
}
