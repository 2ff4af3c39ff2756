/*
 * Rebuilds the store list from the static product table, reusing pooled item views, and sizes the
 * scroll content to the number of rows shown. Each refresh first releases every pooled item, then
 * activates one for each product sold on the current platform and still purchasable. On the
 * PLATFORM_MIGU platform a refresh may also open promotion pack index 4.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_Store : MonoBehaviour {

    public UI_StoreItem storeItemPrefab;

    public Transform root;

    public List<UI_StoreItem> storeItemList = new List<UI_StoreItem>();

	public void Update_Store() {

        // Releasing every item first lets GetStoreItem find them inactive and hand them out again
        // in list order.
        for (int i = 0; i < this.storeItemList.Count; i++) {
            this.storeItemList[i].Dispose();
            this.storeItemList[i].gameObject.SetActive(false);
        }

        int shownCount = 0;
        for (int i = 0; i < StaticDataManager.storeProductLib.productList.Length; i++) {
			
			// && binds tighter than ||, so each product is tested against isStoreItemMiGu on that
			// platform and against isStoreItem on every other one.
			if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU && StaticDataManager.storeProductLib.productList[i].isStoreItemMiGu 
				|| HotUpdate.instance.platformIdx != Config.PLATFORM_MIGU && StaticDataManager.storeProductLib.productList[i].isStoreItem) {

                bool isCanUse = true;

                // Product 101100 is left out once world data records it as bought.
                if (StaticDataManager.storeProductLib.productList[i].productId == 101100) {
                    isCanUse = !RuntimeDataManager.worldData.isBuy100Soul;
                }
				 
				if (isCanUse) {

					UI_StoreItem item = GetStoreItem();
					item.Update_StoreItem(StaticDataManager.storeProductLib.productList[i]);
					
					// Moving each item to the end keeps the on-screen order equal to the product
					// table order.
					item.transform.SetAsLastSibling();
					shownCount++;
				}
            }
        }
        
        Vector2 size = this.root.transform.parent.GetComponent<RectTransform>().sizeDelta;
        // Width is 430 per shown row with a minimum of 1313; for example, 4 rows give 1720.
        size.x = Mathf.Max(1313, shownCount * 430);
        this.root.transform.parent.GetComponent<RectTransform>().sizeDelta = size;

		if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU && UnityEngine.Random.Range(0, 100) < Config.OPENFRAMECHANCE_SOUL) {
			UIManager.instance.ShowUI_PromotionPack(4);
		}
    }

    /// <summary>
    /// Reuses the first inactive pooled item; only when none is free does it instantiate a new one
    /// under root and add it to the pool.
    /// </summary>
    private UI_StoreItem GetStoreItem() {
        for (int i = 0; i < this.storeItemList.Count; i++) {
            if (!this.storeItemList[i].gameObject.activeSelf) {
                this.storeItemList[i].gameObject.SetActive(true);
                return this.storeItemList[i];
            }
        }

        UI_StoreItem newItem = Instantiate(this.storeItemPrefab);
        newItem.transform.SetParent(this.root);
        newItem.transform.localScale = Vector3.one;
        newItem.gameObject.SetActive(true);

        this.storeItemList.Add(newItem);

        return newItem;
    }

    public void OnBTNCallback_Close() {
        

        // Same release as at the start of Update_Store, so the next refresh starts from a free
        // pool.
        for (int i = 0; i < this.storeItemList.Count; i++) {
            this.storeItemList[i].Dispose();
            this.storeItemList[i].gameObject.SetActive(false);
        }
        
        UIManager.instance.ShowUI_CombatField();

        PlayerInput.EnableInput();

        SoundCue.PlayPrefabAndDestroy(Config.PREFAB_UIGENERALWINDOWCLOSE);
    }
}
