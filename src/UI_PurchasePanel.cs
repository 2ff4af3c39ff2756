/*
 * Runs the purchase dialog. OnBuyItem shows the loading view and starts payment by platform,
 * failing at once when there is no network. OnBuyItemCallback ends the wait, shows a result
 * message and refreshes whichever panel the bought product affects. For platforms other than
 * PLATFORM_MIGU and PLATFORM_GOOGLEPLAY, a coroutine first downloads the product's price file and
 * writes names, prices and ids into the product and language data before paying. Closing the
 * dialog hands out one queued purchase from the world data per close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class UI_PurchasePanel : MonoBehaviour {
    /// <summary>
    /// Visible while a payment is pending; OnBuyItemCallback swaps it for purchasedGO.
    /// </summary>
    public GameObject loadingGO;
    public GameObject purchasedGO;
    public Text purchaseText;

    public void OnBuyItem(StaticData_ProductItem product)
    {
        loadingGO.SetActive(true);
        purchasedGO.SetActive(false);

        // No network skips every platform path and reports failure, with the localized no-internet
        // text as the error.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            OnBuyItemCallback(false, product.netProductId, StaticDataManager.languageLib.GetLanaguage("uiText_CantReachInternet"));
        }
        else
        {
            if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU)
            {
                System.DateTime now = System.DateTime.Now;
                long value = TimeHelp.ConvertDateTimeToInt(now) / 1000;
                Debug.Log(value);
                MetooPlatformIF.Code.AnyConvert cc = new MetooPlatformIF.Code.AnyConvert();
                string str = cc.X2X(value.ToString(), 10, 36);
                for (int i = 0; i < 7 - str.Length; i++)
                {
                    str = "0" + str;
                }
                // The same tag goes to StartPay and to the purchase-start report. The reported
                // price is prodcutWXPrice divided by 100, so 600 reports 6.
                string talkingData = str + "000000" + product.talkingDataIdx;
                AndroidPlatformPaydemo.StartPay(product.miguIdx, talkingData);
                TalkingDataUtils.SendData_PurchastStart(talkingData, product.productId.ToString(), product.prodcutWXPrice / 100.0f);
            }
            else if (HotUpdate.instance.platformIdx == Config.PLATFORM_GOOGLEPLAY)
            {
                Purchaser.instance.BuyItemByProductID(product.netProductId);
            }
            else
            {
                // The server's price file sets the product first; only one payment may be in
                // progress, a second tap is ignored while loadingGO stays visible.
                StartCoroutine(GetPriceData(0, product));
            }
        }
    }

    /// <summary>
    /// Builds the file address from addressPrefix plus Price/Android/&lt;productId&gt;.txt and
    /// waits for the download before parsing it.
    /// </summary>
    IEnumerator GetPriceData(int triedCount, StaticData_ProductItem product)
    {
        string url = HotUpdate_AliYun.addressPrefix + "Price";
        url += "/Android/";
        url += product.productId + ".txt";
        Debug.Log("Start loading iap product data : " + url);
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.text);
            // The file needs at least ten brace fields: 0-1 and 2-3 are the E_EN and E_ZHCN name
            // and description, 4 the net id, 5 the icon, 6-7 the price text, 8 a parameter and 9
            // the integer price.
            string[] strs = DataUtils.SplitStringToStringListBrace(www.text);
            Dictionary<EnumDefine.ENUM_Lanaguage, string> tempDic = new Dictionary<EnumDefine.ENUM_Lanaguage, string>();
            tempDic.Add(EnumDefine.ENUM_Lanaguage.E_EN, strs[0]);
            tempDic.Add(EnumDefine.ENUM_Lanaguage.E_ZHCN, strs[1]);
            StaticDataManager.languageLib.UpdateLanguage("StoreProductLib_productName_" + product.productId, tempDic);
            tempDic.Clear();
            tempDic.Add(EnumDefine.ENUM_Lanaguage.E_EN, strs[2]);
            tempDic.Add(EnumDefine.ENUM_Lanaguage.E_ZHCN, strs[3]);
            StaticDataManager.languageLib.UpdateLanguage("StoreProductLib_productDes_" + product.productId, tempDic);
            product.netProductId = strs[4];
            product.productIcon = strs[5];
            tempDic.Clear();
            tempDic.Add(EnumDefine.ENUM_Lanaguage.E_EN, strs[6]);
            tempDic.Add(EnumDefine.ENUM_Lanaguage.E_ZHCN, strs[7]);
            StaticDataManager.languageLib.UpdateLanguage("StoreProductLib_productPrice_" + product.productId, tempDic);
            product.productParam1 = strs[8];
            product.prodcutWXPrice = Fun.GetInt(strs[9]);
            if (!SDKManager.IsPaying())
            {
                // Pays with the E_EN product name and the integer price as text; the returned
                // trade number is recorded with CALLBACK.Init for this productId.
                string outTradeNo = SDKManager.Pay(StaticDataManager.languageLib.GetLanguage(product._productName, EnumDefine.ENUM_Lanaguage.E_EN), product.prodcutWXPrice.ToString());
                WXUtils.instance.RecordPaymentState(outTradeNo, product.productId, CALLBACK.Init);
            }



        }
        else
        {
            // triedCount 0 is the first load. Failures retry with counts 1 to 4, and the fifth
            // failure reports failure, so at most five downloads run.
            if (triedCount > 3)
            {
                OnBuyItemCallback(false, product.netProductId, "Load product data failed");
            }
            else
            {
                Debug.LogError("Get iap product data error : " + www.error);
                triedCount++;
                StartCoroutine(GetPriceData(triedCount, product));
            }
        }
    }

    /// <summary>
    /// Ends any wait: hides loading, shows the result view, and formats the success or fail
    /// template with the product name as {0} and errorMsg as {1}. An unmatched netProductId leaves
    /// the name empty.
    /// </summary>
    public void OnBuyItemCallback(bool isSuc, string netProductId, string errorMsg)
    {
        loadingGO.SetActive(false);
        purchasedGO.SetActive(true);

        string str = StaticDataManager.languageLib.GetLanaguage(isSuc ? "uiText_iap_success" : "uiText_iap_fail");
        string productName = string.Empty;
        for (int i = 0; i < StaticDataManager.storeProductLib.productList.Length; i++)
        {
            StaticData_ProductItem product = StaticDataManager.storeProductLib.productList[i];
            // Only the first product with this netProductId is handled, because the break below
            // stops the scan.
            if (netProductId == product.netProductId)
            {
                productName = product.productName;
                if (product.productId == 101100)
                {

                    if (UIManager.instance.storePanel.gameObject.activeSelf)
                    {
                        // Product 101100 only refreshes the store, and only if its panel is open,
                        // whether or not the buy succeeded.
                        UIManager.instance.storePanel.Update_Store();
                    }
                }
                else if (product.productId == 102101 || product.productId == 102102)
                {
                    // For the two ids here, a successful buy with the upgrade panel open also
                    // drops one loot item at the player's position, with its item id picked by
                    // product id.
                    if (UIManager.instance.equipUpgradepanel.gameObject.activeSelf && isSuc)
                    {
                        int itemId = 1095001;
                        if (product.productId == 102101)
                        {
                            UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedStaff(true);
                            itemId = 1095001;
                        }

                        if (product.productId == 102102)
                        {
                            UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedDagger(true);
                            itemId = 1097001;
                        }

                        StaticData_LootItem itemData = StaticDataManager.lootItemLib.GetLootItemById(itemId);

                        if (CombatFieldInfo.instance != null && CombatFieldInfo.instance.mainPlayer != null)
                        {
                            CombatFieldInfo.instance.AddLoot(itemData, 1, CombatFieldInfo.instance.mainPlayer.positionV2);
                        }

                        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");
                    }
                }
                else if (product.productId == 103101 || product.productId == 103102)
                {
                    // These two ids refresh rentPetPanel only on success and only when it is open.
                    if (isSuc)
                    {
                        if (UIManager.instance.rentPetPanel.gameObject.activeSelf)
                        {
                            UIManager.instance.rentPetPanel.Refresh_UIRentPet();
                        }
                    }
                }
                else if (product.productId == 104101)
                {
                    if (isSuc)
                    {
                        if (UIManager.instance.hairSaloonPanel.gameObject.activeSelf)
                        {
                            // The success sound plays only when hairSaloonPanel is open.
                            UIManager.instance.hairSaloonPanel.OnBuyHairSuccess();

                            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");
                        }
                    }
                }
                else if (product.productId == 113101)
                {
                }
                else if (product.productId == 113102)
                {
                }
                else if (product.productId == 112101 || product.productId == 112102)
                {
                }
                // Any matched product closes the promotion pack panel if it is open, after the
                // product-specific refresh.
                if (UIManager.instance.promotionPackPanel.gameObject.activeSelf)
                {
                    UIManager.instance.promotionPackPanel.OnBTNCallback_Close();
                }
                break;
            }
        }
        purchaseText.text = string.Format(str, productName, errorMsg);

        // A purchase made in the store that the donate NPC opened is that NPC's donation.
        ActiveObject_Donate donate = CombatFieldInfo.instance != null && CombatFieldInfo.instance.mainPlayer != null ? CombatFieldInfo.instance.mainPlayer.curActiveObject as ActiveObject_Donate : null;
        if (donate != null && UIManager.instance.storePanel.gameObject.activeSelf)
        {
            donate.OnCallback_PayFinished(isSuc);
        }

        // Failures stop here. Success uploads the save on PLATFORM_MIGU; otherwise it opens the
        // data manager when isSetBundleID is set and the save-data hint when it is not.
        if (isSuc)
        {
            if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU)
            {
                MiGuSaveLoadUtils.UploadSaveData();
            }
            else
            {
                if (RuntimeDataManager.worldData.isSetBundleID)
                {
                    UIManager.instance.ShowUI_DataManager();
                }
                else
                {
                    UIManager.instance.ShowUI_ShowSaveDataHint();
                }
            }
        }
    }



    /// <summary>
    /// Hides both views and the dialog without writing a result message.
    /// </summary>
    public void OnBuyItemCallback_Cancel()
    {
        this.loadingGO.SetActive(false);
        this.purchasedGO.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Besides closing, takes the oldest entry of purchasedIdList, delivers it, removes it and
    /// saves, so a list of three needs three closes to empty.
    /// </summary>
    public void OnBTNCallback_ClosePurchasePanel()
    {
        this.loadingGO.SetActive(false);
        this.purchasedGO.SetActive(false);
        this.gameObject.SetActive(false);
        if (RuntimeDataManager.worldData.purchasedIdList.Count > 0)
        {
            IAPUtils.instance.DeliverPurchasedSoul(RuntimeDataManager.worldData.purchasedIdList[0]);
            RuntimeDataManager.worldData.purchasedIdList.RemoveAt(0);
            RuntimeDataManager.worldData.SaveRuntimeData();
            RuntimeDataManager.UpdateUserData(false, true, false, false, false, false, false, false);
        }
    }
}
