/*
 * Drives the confirmation panel for unlocking a whole weapon type. Prices come from
 * Config.EQUIPMENT_UNLOCKPRICE as "priceType:value", where type 0 is a soul cost and type 1 is a
 * store product id. Update_BuyWeaponType_Confirm shows the matching price widget, icon and
 * localized texts, and remembers the type. OnBTNCallback_BuyWeaponType parses the same entry again
 * to either charge souls or start a store purchase. Closing hides the panel and reselects the
 * matching tab on the upgrade panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EquipmentItem_BuyWeaponType : MonoBehaviour
{
    public Image typeIcon;
    public Sprite spearTypeSprite;
    public Sprite stuffTypeSprite;
    public Sprite hammerTypeSprite;
    public Sprite daggerTypeSprite;
    public Sprite hugeShieldTypeSprite;

    public Text confirmDesText;
    public Text confirmTypeText;
    public Text confirmTypeCountText;
    public GameObject soulPriceGO;
    public GameObject rmbPriceGO;
    public GameObject cantBuyBTNGO;
    public Text soulPriceText;
    public Text rmbPriceText;

    /// <summary>
    /// Type shown by the last Update_BuyWeaponType_Confirm; the buy and close buttons act on it.
    /// </summary>
    private EnumDefine.ENUM_EquipType curType;

    /// <summary>
    /// A type missing from the price table leaves the whole panel unchanged.
    /// </summary>
    public void Update_BuyWeaponType_Confirm(EnumDefine.ENUM_EquipType type)
    {
        curType = type;

        if (Config.EQUIPMENT_UNLOCKPRICE.ContainsKey(type))
        {
            string[] priceList = Config.EQUIPMENT_UNLOCKPRICE[type].Split(':');

            int priceType = Fun.GetInt(priceList[0]); // 0 soul 1 rmb

            soulPriceGO.gameObject.SetActive(priceType == 0);
            rmbPriceGO.gameObject.SetActive(priceType == 1);

            int priceCount = Fun.GetInt(priceList[1]); // soul count or product id

            // Soul prices always hide the not-buyable overlay; that overlay appears only for
            // product prices when in-app purchase is unavailable.
            if (priceType == 0)
            {
                soulPriceText.text = priceCount.ToString();

                cantBuyBTNGO.gameObject.SetActive(false);
            }
            else if (priceType == 1)
            {
                // Product prices show the store's price string when in-app purchase is available;
                // otherwise the not-buyable overlay is shown and its hint text is fitted instead.
                rmbPriceGO.gameObject.SetActive(IAPUtils.instance.canIAP);
                cantBuyBTNGO.gameObject.SetActive(!IAPUtils.instance.canIAP);

                if (IAPUtils.instance.canIAP)
                {
                    StaticData_ProductItem productData = StaticDataManager.storeProductLib.GetStoreProductById(priceCount);
                    rmbPriceText.text = productData.productPrice;
                    UIUtils.FitText(rmbPriceText);
                }
                else
                {
                    UIUtils.FitText2(cantBuyBTNGO.transform.Find("hintText").GetComponent<Text>(), 36);
                }
            }

            // The spear icon and text are the default; any type not matched below, spear included,
            // keeps them.
            string languageStr = "weaponTypeName_Spear";

            typeIcon.sprite = spearTypeSprite;

            if (type == EnumDefine.ENUM_EquipType.E_Weapon_Staff)
            {
                languageStr = "weaponTypeName_Staff";

                typeIcon.sprite = stuffTypeSprite;
            }
            else if (type == EnumDefine.ENUM_EquipType.E_Weapon_Hammer)
            {
                languageStr = "weaponTypeName_Hammer";

                typeIcon.sprite = hammerTypeSprite;
            }
            else if (type == EnumDefine.ENUM_EquipType.E_Weapon_Dagger)
            {
                languageStr = "weaponTypeName_Dagger";

                typeIcon.sprite = daggerTypeSprite;
            }
            else if (type == EnumDefine.ENUM_EquipType.E_Weapon_Shield)
            {
                languageStr = "weaponTypeName_HugeShield";

                typeIcon.sprite = hugeShieldTypeSprite;
            }

            // For the huge shield the description uses a different text key, and both price
            // widgets are hidden, overriding whatever the price branch turned on.
            if (type == EnumDefine.ENUM_EquipType.E_Weapon_Shield)
            {
                confirmDesText.text = StaticDataManager.languageLib.GetLanaguage("uiText_unlockUntilFinishNormal");
                soulPriceGO.gameObject.SetActive(false);
                rmbPriceGO.gameObject.SetActive(false);
            }
            else
            {
                confirmDesText.text = StaticDataManager.languageLib.GetLanaguage("uiText_confirmBuyWeaponType");
            }
            confirmTypeText.text = StaticDataManager.languageLib.GetLanaguage(languageStr);
            // The count text uses the type key with a "Count" suffix, e.g.
            // weaponTypeName_HammerCount.
            confirmTypeCountText.text = StaticDataManager.languageLib.GetLanaguage(languageStr + "Count");
        }
    }

    /// <summary>
    /// Parses the price entry for curType again; nothing happens when the type has no entry.
    /// </summary>
    public void OnBTNCallback_BuyWeaponType()
    {
        if (Config.EQUIPMENT_UNLOCKPRICE.ContainsKey(curType))
        {
            string[] priceList = Config.EQUIPMENT_UNLOCKPRICE[curType].Split(':');

            int priceType = Fun.GetInt(priceList[0]); // 0 soul 1 rmb

            int priceCount = Fun.GetInt(priceList[1]); // soul count or product id

            // Soul path. With enough souls the cost is deducted and the new total is written to
            // both the player and the world data. The type is then unlocked, user data updated,
            // the allowed-equipment list reset and one loot item for the type dropped at the
            // player. Finally the panel closes and the spend is reported. E.g. 500 souls against a
            // price of 300 leaves 200.
            if (priceType == 0)
            {
                int curSoul = CombatFieldInfo.instance.mainPlayer.soul;

                if (curSoul >= priceCount)
                {
                    // can buy 

                    curSoul -= priceCount;

                    CombatFieldInfo.instance.mainPlayer.SetSoul(curSoul);
                    RuntimeDataManager.worldData.SetCurSoul(curSoul, true);

                    RuntimeDataManager.equipData.UnlockEquipType(curType);
                    RuntimeDataManager.UpdateUserData(false, true, true, false, false, false, false, false);

                    RuntimeDataManager.combatFieldData.ResetOKEquipList();

                    // Default item id; spear, hammer and dagger override it, and every other type
                    // keeps it.
                    int itemid = 1095001;

                    switch (curType)
                    {
                        case EnumDefine.ENUM_EquipType.E_Weapon_Spear:
                            itemid = 1094001;
                            break;
                        case EnumDefine.ENUM_EquipType.E_Weapon_Hammer:
                            itemid = 1096001;
                            break;
                        case EnumDefine.ENUM_EquipType.E_Weapon_Dagger:
                            itemid = 1097001;
                            break;
                    }

                    StaticData_LootItem itemData = StaticDataManager.lootItemLib.GetLootItemById(itemid);
                    CombatFieldInfo.instance.AddLoot(itemData, 1, CombatFieldInfo.instance.mainPlayer.positionV2);

                    OnBTNCallback_Close();

                    // play sound effect.
                    SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");

                    TalkingDataUtils.SendData_CostSoul("weapon_" + curType.ToString(), priceCount, 1);
                }
                else
                {
                    // With too few souls nothing is charged; the store opens and an error sound
                    // plays.
                    UIManager.instance.ShowUI_Store();

                    // play sound effect.
                    SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");
                }

            }
            else
            {
                // play sound effect.
                SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");

                // Any price type other than 0 is treated as a product id; an unknown id does
                // nothing beyond the sound.
                StaticData_ProductItem productData = StaticDataManager.storeProductLib.GetStoreProductById(priceCount);

                if (productData != null)
                {
                    UIManager.instance.PurchaseItem(productData);
                }
            }
        }
    }

    /// <summary>
    /// Hides the panel, then reselects the current type's tab with true. A shield type matches no
    /// case and reselects nothing.
    /// </summary>
    public void OnBTNCallback_Close()
    {
        gameObject.SetActive(false);

        // play sound effect.
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
        switch (curType)
        {
            case EnumDefine.ENUM_EquipType.E_Weapon_Sword:
                UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedSword(true);
                break;
            case EnumDefine.ENUM_EquipType.E_Weapon_TwoHand:
                UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedTwoHand(true);
                break;
            case EnumDefine.ENUM_EquipType.E_Weapon_Bow:
                UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedBow(true);
                break;
            case EnumDefine.ENUM_EquipType.E_Weapon_Spear:
                UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedSpear(true);
                break;
            case EnumDefine.ENUM_EquipType.E_Weapon_Staff:
                UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedStaff(true);
                break;
            case EnumDefine.ENUM_EquipType.E_Weapon_Hammer:
                UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedHammer(true);
                break;
            case EnumDefine.ENUM_EquipType.E_Weapon_Dagger:
                UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedDagger(true);
                break;
            case EnumDefine.ENUM_EquipType.E_Armor:
                UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedArmor(true);
                break;
        }
    }
}
