/*
 * Fills two text readouts when ShowPurchasedRecord is called. The first lists orders read from a
 * newline-separated log file in the persistent data folder. The second lists entries for the ids
 * in the world data's purchased list. Closing hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class UI_PurchaseRecordList : MonoBehaviour
{
	public Text recodeText;
	public Text restoreText;

	public void ShowPurchasedRecord()
	{
		string path = Config.PersistentPath + "/wxpaymentorder.bytes";
		if (File.Exists (path)) {
			byte[] byteArray = File.ReadAllBytes (path);
			string text = DataUtils.GetString (byteArray);
			string result = string.Empty;
			string lblOrderId = StaticDataManager.languageLib.GetLanaguage ("uiText_orderId");
			string lblCommodityName = StaticDataManager.languageLib.GetLanaguage ("uiText_orderProductName");
			string lblOrderState = StaticDataManager.languageLib.GetLanaguage ("uiText_orderState");
			// If the file exists but decodes to an empty string, recodeText keeps whatever it
			// showed before.
			if (!string.IsNullOrEmpty (text)) {
				string[] orderList = text.Split (new char[]{ '\n' });
				// The last split piece is never read. For newline-terminated text that is the
				// empty string after the final '\n': "a\nb\n" gives ["a","b",""], and only "a" and
				// "b" are parsed.
				for (int i = 0; i < orderList.Length - 1; i++) {
					string[] orderInfo = DataUtils.SplitStringToStringList (orderList [i]);
					// A record's fields are order id, product id and state name; records with
					// fewer than three fields are skipped.
					if (orderInfo.Length >= 3) {
						StaticData_ProductItem curConfig = StaticDataManager.storeProductLib.GetStoreProductById (Fun.GetInt (orderInfo [1]));
						// An id missing from the store table still gets a line, shown as "NULL : "
						// plus the raw id.
						string productName = (curConfig == null) ? ("NULL : " + orderInfo [1]) : (curConfig.productName);
						// Enum.Parse throws an ArgumentException when the field is not a CALLBACK
						// name. States without a case below keep the "None" text.
						CALLBACK curState = (CALLBACK)System.Enum.Parse (typeof(CALLBACK), orderInfo [2]);
						string statusText = StaticDataManager.languageLib.GetLanaguage ("uiText_orderState_None");
						switch (curState) {
						case CALLBACK.Init:
							statusText = "Init";
							break;
						case CALLBACK.Pay:
							statusText = StaticDataManager.languageLib.GetLanaguage ("uiText_orderState_Pay");
							break;
						case CALLBACK.PaySucess:
							statusText = StaticDataManager.languageLib.GetLanaguage ("uiText_orderState_Paid");
							break;
						case CALLBACK.QuerySuccess:
							statusText = StaticDataManager.languageLib.GetLanaguage ("uiText_orderState_Suc");
							break;
						}
						// Every entry starts with a newline, so the finished text begins with an
						// empty line.
						result += "\n[" + lblOrderId + orderInfo [0] + "]  [" + lblCommodityName + productName + "]  [" + lblOrderState + statusText + "]";
					}
				}
				recodeText.text = result;
			}
		} else {
			recodeText.text = StaticDataManager.languageLib.GetLanaguage ("uiText_noPurchaseRecord");
		}
		if (RuntimeDataManager.worldData.purchasedIdList.Count > 0) {
			string rstStr = StaticDataManager.languageLib.GetLanaguage ("uiText_purchasedProduct") + "\n";
			// Builds a header line, then adds one bracketed entry for each purchased id.
			for (int i = 0; i < RuntimeDataManager.worldData.purchasedIdList.Count; i++) {
				string curId = RuntimeDataManager.worldData.purchasedIdList [i];
				for (int j = 0; j < StaticDataManager.storeProductLib.productList.Length; j++) {
					rstStr += "[" + StaticDataManager.storeProductLib.productList [j].productName + "]";
					break;
				}
			}
			restoreText.text = rstStr;
		} else {
			restoreText.text = StaticDataManager.languageLib.GetLanaguage ("uiText_noPurchasedProduct");
		}
	}

	public void OnBTNCallback_OnClose ()
	{
		gameObject.SetActive (false);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");
	}
}
