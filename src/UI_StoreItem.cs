/*
 * Fills one store row from a product record and forwards its buy button to UIManager.PurchaseItem
 * with that record. When in-app purchase is unavailable, the buy button is swapped for a disabled
 * one whose hint text is fitted to size.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_StoreItem : MonoBehaviour {

    public Image productItem;
    
    public Text productName;
    public Text productDes;

    public GameObject buyBTNGO;
    public Text productPriceText;

    public GameObject cantBuyBTNGO;

    private StaticData_ProductItem data;

    public GameObject[] iconList;

    public void Update_StoreItem(StaticData_ProductItem productData) {
        this.data = productData;

        productName.text = productData.productName;
        productDes.text = productData.productDes;

        buyBTNGO.gameObject.SetActive(IAPUtils.instance.canIAP);
        cantBuyBTNGO.gameObject.SetActive(!IAPUtils.instance.canIAP);

        if (IAPUtils.instance.canIAP) {
            productPriceText.text = productData.productPrice;
        } else {
            UIUtils.FitText2(cantBuyBTNGO.transform.Find("hintText").GetComponent<Text>(), 36); 
        }

        // All icons are hidden first so a reused row does not keep its previous product's icon;
        // only four product ids get one, at indices 0 to 3, so iconList needs at least four
        // entries.
        for (int i = 0; i < this.iconList.Length; i++) {
            this.iconList[i].SetActive(false);
        }

        if (productData.productId == 101103) {
            this.iconList[3].SetActive(true);
        } else if (productData.productId == 101102) {
            this.iconList[2].SetActive(true);
        } else if (productData.productId == 101101) {
            this.iconList[1].SetActive(true);
        } else if (productData.productId == 101100) {
            this.iconList[0].SetActive(true);
        }
    }

    /// <summary>
    /// Called by UI_Store before the row is hidden or reused.
    /// </summary>
    public void Dispose() {
        this.data = null;
    }

    public void OnBTNCallback_BuyItem() {
        SoundCue.PlayPrefabAndDestroy(Config.PREFAB_UIGENERALCLICK);
        UIManager.instance.PurchaseItem(this.data);
    }
}
