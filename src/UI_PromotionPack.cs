/*
 * Decides whether to offer a purchase pack and shows one of several pack panels, each tied by
 * array position to a store product id. isShowPromotionPack is the gate: any still-locked pet or
 * weapon type makes a pack eligible unless the global opt-out pref exists, then a random roll
 * decides, with odds that depend on how long ago a pack was last shown. It is always false when
 * in-app purchase is unavailable. UI_ShowPromotionPack picks and displays a panel, records the
 * show time and blocks player input. The buy, close and "don't show" toggle buttons then act on
 * the stored productId.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_PromotionPack : MonoBehaviour {

    /// <summary>
    /// promotionSprite and promotionId are parallel: the panel at index i sells product
    /// promotionId[i], so both need the same length, at least four for the indices picked below.
    /// </summary>
    public GameObject[] promotionSprite;
    public int[] promotionId;

    public Image nomoreImage;

    public Text priceText;

    /// <summary>
    /// Starts at DateTime's default value, so until this instance shows a pack every check falls in
    /// the long-gap branch.
    /// </summary>
    private DateTime lastGetTime;

    private int productId;
    
    /// <summary>
    /// Cleared each time a pack is shown, flipped by the toggle button and read on close.
    /// </summary>
    private bool isDontShowMore;

    public bool isShowPromotionPack {
        get {

            bool canShow = false;

            // Each of the four checks repeats the opt-out pref test, so once that pref exists none
            // of them can set canShow.
            if (RuntimeDataManager.petData.GetPetLocked(Config.PETID_1003) && !PlayerPrefs.HasKey(Config.PREFS_DONTSHOWPROMOTION)) {
                canShow = true;
            }

            if (RuntimeDataManager.petData.GetPetLocked(Config.PETID_1004) && !PlayerPrefs.HasKey(Config.PREFS_DONTSHOWPROMOTION)) {
                canShow = true;
            }

            if (RuntimeDataManager.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Staff) && !PlayerPrefs.HasKey(Config.PREFS_DONTSHOWPROMOTION)) {
                canShow = true;
            }

            if (RuntimeDataManager.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Dagger) && !PlayerPrefs.HasKey(Config.PREFS_DONTSHOWPROMOTION)) {
                canShow = true;
            }

            if (canShow) {
                TimeSpan dtTime = System.DateTime.Now - this.lastGetTime;
                double timeSpan = dtTime.TotalMilliseconds;
                // 3600000 ms is one hour: within an hour of the last show the hall chance applies,
                // otherwise the first-hall chance; e.g. a chance of 30 passes when Range(0, 100)
                // returns 0 to 29.
                if (timeSpan < 3600000) {
                    canShow = UnityEngine.Random.Range(0, 100) < Config.OPENFRAMECHANCE_HALL;
                } else {
                    canShow = UnityEngine.Random.Range(0, 100) < Config.OPENFRAMECHANCE_FIRSTHALL;
                }
            }

            if (!IAPUtils.instance.canIAP) {
                canShow = false;
            }

            return canShow;
        }
    }

    /// <summary>
    /// With the default -1, candidates come from the same locks as the gate plus a per-product
    /// check in world data; any non-negative showIdx skips every check and is shown directly.
    /// </summary>
    public void UI_ShowPromotionPack(int showIdx = -1) {

        System.Collections.Generic.List<int> promotionIdxList = new System.Collections.Generic.List<int>();

        if (showIdx < 0) {
            if (RuntimeDataManager.petData.GetPetLocked(Config.PETID_1003)
                && RuntimeDataManager.worldData.IsShowForPromotionId(113101)) {
                promotionIdxList.Add(0);
            }

            if (RuntimeDataManager.petData.GetPetLocked(Config.PETID_1004) 
                && RuntimeDataManager.worldData.IsShowForPromotionId(113102)) {
                promotionIdxList.Add(1);
            }

            if (RuntimeDataManager.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Staff)
                 && RuntimeDataManager.worldData.IsShowForPromotionId(112101)) {
                promotionIdxList.Add(2);
            }

            if (RuntimeDataManager.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Dagger)
                 && RuntimeDataManager.worldData.IsShowForPromotionId(112102)) {
                promotionIdxList.Add(3);
            }
        } else {
            promotionIdxList.Add(showIdx);

        }

        // An empty list shows nothing and hands control back to the combat field with input
        // re-enabled.
        if (promotionIdxList.Count > 0) {
            int randomIndex = UnityEngine.Random.Range(0, promotionIdxList.Count);
            int targetIndex = promotionIdxList[randomIndex];

            // Only the chosen panel stays active; its labels under a parent whose name contains
            // "des" are refit to size 56.
            for (int i = 0; i < promotionSprite.Length; i++) {
                promotionSprite[i].gameObject.SetActive(i == targetIndex);
                if (i == targetIndex) {

                    LanguageInitUtils[] allLanguageIndexList = promotionSprite[i].gameObject.GetComponentsInChildren<LanguageInitUtils>();
                    for (int j = 0; j < allLanguageIndexList.Length; j++) {
                        if (allLanguageIndexList[j].transform.parent.name.Contains("des")) {
                            UIUtils.FitText2(allLanguageIndexList[j].GetComponent<Text>(), 56); 
                        }
                    }
                }
            }

            // productId keeps the shown product so Buy, Close and analytics all refer to the same
            // pack.
            productId = promotionId[targetIndex];

            StaticData_ProductItem productData = StaticDataManager.storeProductLib.GetStoreProductById(productId);
            priceText.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_promotionPrice"), productData.productPrice);
            // The font size is reset to 72 before fitting so a shrink from an earlier, longer
            // price does not carry over.
            priceText.fontSize = 72;
            UIUtils.FitText(priceText);

            TalkingDataUtils.SendData_Promotion_Status(productId, "Show");

            // Input stays disabled until OnBTNCallback_Close re-enables it.
            PlayerInput.DisableInput();
            this.lastGetTime = DateTime.Now;

            this.isDontShowMore = false;
            this.nomoreImage.gameObject.SetActive(this.isDontShowMore);
        } else {
            PlayerInput.EnableInput();
            UIManager.instance.ShowUI_CombatField();
        }
    }

    public void OnBTNCallback_Buy() {
        SoundCue.PlayPrefabAndDestroy(Config.PREFAB_UIGENERALCLICK);

        // productId stays 0 until a pack has been shown, so the button does nothing before that.
        if (this.productId > 0) {
            StaticData_ProductItem productData = StaticDataManager.storeProductLib.GetStoreProductById(productId);
            UIManager.instance.PurchaseItem(productData);
        }
    }

    public void OnBTNCallback_Close() {

        // Runs only when the toggle is on, and then passes the inverted flag, which is false.
        if (this.productId > 0 && this.isDontShowMore) {
            RuntimeDataManager.worldData.SetDontShowPromotionId(productId, !this.isDontShowMore);
        }

        PlayerInput.EnableInput();
        this.gameObject.SetActive(false);
        SoundCue.PlayPrefabAndDestroy(Config.PREFAB_UIGENERALWINDOWCLOSE);
        TalkingDataUtils.SendData_Promotion_Status(productId, "UICancel");
    }

    public void BTNCallback_OnToggleDontShow() {
        this.isDontShowMore = !this.isDontShowMore;
        this.nomoreImage.gameObject.SetActive(this.isDontShowMore);
        SoundCue.PlayPrefabAndDestroy(Config.PREFAB_UIGENERALCLICK);
    }
}
