/*
 * Remembers each WeChat order's product id, in memory and on disk, and turns a payment callback
 * into a purchase result. The first use of instance creates the single object and subscribes it to
 * SDKManager.OnPayCallback. RecordPaymentState must run for an order before its callback arrives,
 * or the callback is ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Keeps the WeChat pay orders in wxpaymentorder.bytes, one "[outTradeNo][productId][state]" line
/// each, and hands a confirmed payment to IAPUtils and a failed or cancelled one back as a failure.
/// </summary>
public class WXUtils {
    static WXUtils _instance;
    public static WXUtils instance {
        get {
            if (_instance == null) {
                _instance = new WXUtils();
                SDKManager.OnPayCallback += _instance.OnPayCallback;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Holds only orders recorded since this start, so callbacks for older orders find nothing here
    /// even when the file lists them.
    /// </summary>
    Dictionary<string, int> orderProductDic = new Dictionary<string, int>();

    string OrderPath {
        get { return Config.PersistentPath + "/wxpaymentorder.bytes"; }
    }

    public void RecordPaymentState(string outTradeNo, int productId, CALLBACK state) {
        orderProductDic[outTradeNo] = productId;
        string text = File.Exists(OrderPath) ? DataUtils.GetString(File.ReadAllBytes(OrderPath)) : string.Empty;
        string record = "[" + outTradeNo + "][" + productId + "][" + state + "]\n";
        string head = "[" + outTradeNo + "]";
        // The file is split into lines so that an order already present can be found by its
        // leading "[outTradeNo]".
        List<string> lines = new List<string>(text.Split('\n'));
        bool found = false;
        for (int i = 0; i < lines.Count; i++) {
            if (lines[i].StartsWith(head)) {
                lines[i] = record.TrimEnd('\n');
                found = true;
            }
        }
        // A known order has its matching lines replaced and a new one is appended with a trailing
        // newline; recording order A twice leaves one line for A, with the newer state.
        text = found ? string.Join("\n", lines) : text + record;
        DataUtils.SaveStringToPath(text, OrderPath);
    }

    void OnPayCallback(CALLBACK state, string outTradeNo) {
        int productId;
        if (!orderProductDic.TryGetValue(outTradeNo, out productId)) {
            return;
        }
        RecordPaymentState(outTradeNo, productId, state);
        StaticData_ProductItem product = StaticDataManager.storeProductLib.GetStoreProductById(productId);
        // Without a store product, the raw id is passed on as the net product id.
        string netProductId = product == null ? productId.ToString() : product.netProductId;
        // QuerySuccess is the only state that grants the purchase; states not named here are just
        // recorded.
        if (state == CALLBACK.QuerySuccess) {
            IAPUtils.instance.TransactionPurchased(netProductId);
        } else if (state == CALLBACK.PayFail || state == CALLBACK.PayCancel || state == CALLBACK.QueryFail) {
            IAPUtils.instance.TransactionFailed(netProductId, state.ToString());
        }
    }
}
