/*
 * Builds a tab of equipment cards by walking equipmentLib.equipList for one type, reusing cards
 * already in equipItemList and instantiating only what is missing. ShowEquipUpgradeConfirm fills
 * the confirm panel and pooled material icons; BTNCallback_OnUpgrade rechecks level and stock,
 * spends materials, levels the item, saves and redraws the tab. CloseConfirm returns icons to
 * ObjectPool and clears curEquipData, so each redraw leaves no confirm state behind.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnumDefine;

/// <summary>
/// Equipment upgrade screen: one tab per equipment type listing UI_EquipUpgrade_Item cards, and the
/// upgrade confirm of a card.
/// </summary>
public class UI_EquipUpgradePanel : MonoBehaviour
{
    public UI_EquipUpgrade_Item equipItemPrefab;
    public Transform equipItemRoot;
    /// <summary>
    /// Only grows here; cards beyond the current type's count stay inactive for later tabs.
    /// </summary>
    public List<UI_EquipUpgrade_Item> equipItemList = new List<UI_EquipUpgrade_Item>();

    public GameObject typeLockedGO;
    public UI_EquipmentItem_BuyWeaponType buyWeaponTypePanel;

    public GameObject upgradeConfirmPanel;
    public UI_EquipUpgrade_Item upgradeConfirmItem;
    public Transform itemIconRoot;
    public GameObject upgradeBTN;
    public Text maxLevelText;
    List<UI_LootItemIcon> upgradeItems = new List<UI_LootItemIcon>();

    public ENUM_EquipType curType;
    public StaticData_EquipItem curEquipData;

    public void Init_EquipUpgradePanel()
    {
        BTNCallback_OnSelectedSword(true);
    }

    public void BTNCallback_OnSelectedSword(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Sword, isForce); }
    public void BTNCallback_OnSelectedTwoHand(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_TwoHand, isForce); }
    public void BTNCallback_OnSelectedBow(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Bow, isForce); }
    public void BTNCallback_OnSelectedSpear(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Spear, isForce); }
    public void BTNCallback_OnSelectedStaff(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Staff, isForce); }
    public void BTNCallback_OnSelectedHammer(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Hammer, isForce); }
    public void BTNCallback_OnSelectedDagger(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Dagger, isForce); }
    public void BTNCallback_OnSelectedArmor(bool isForce) { ShowEquipType(ENUM_EquipType.E_Armor, isForce); }

    // A tab tapped again redraws only when forced (after an upgrade, unlock or purchase).
    void ShowEquipType(ENUM_EquipType type, bool isForce)
    {
        // Skips only when the same tab is asked for, unforced, while some card is active; an empty
        // or fully hidden list always redraws.
        if (type == curType && !isForce && equipItemList.Exists(c => c.gameObject.activeSelf))
        {
            return;
        }
        curType = type;
        CloseConfirm();
        buyWeaponTypePanel.gameObject.SetActive(false);
        for (int i = 0; i < equipItemList.Count; i++)
        {
            equipItemList[i].Dispose_EquipUpgradeItem();
            equipItemList[i].gameObject.SetActive(false);
        }

        // The lock overlay is shown, yet cards are still built for a locked type.
        typeLockedGO.SetActive(RuntimeDataManager.equipData.GetEquipTypeLocked(type));
        int count = 0;
        foreach (StaticData_EquipItem data in StaticDataManager.equipmentLib.equipList)
        {
            if (data.equipType != type)
            {
                continue;
            }
            UI_EquipUpgrade_Item card;
            if (count < equipItemList.Count)
            {
                card = equipItemList[count];
                card.gameObject.SetActive(true);
            }
            else
            {
                card = Instantiate(equipItemPrefab);
                // SetParent keeps the world scale by default, so localScale is reset to one to
                // undo any scale from the root.
                card.transform.SetParent(equipItemRoot);
                card.transform.localScale = Vector3.one;
                equipItemList.Add(card);
            }
            count++;
            int level = RuntimeDataManager.equipData.GetEquipLevel(data.equipId);
            // Passes the current level as both levels, while the confirm panel passes level and
            // level + 1.
            card.Update_EquipUpgradeItem(data, level, level, WornEnchant(data));
            card.CheckCanUpgrade();
        }
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    // Opens the weapon-type unlock dialog of a locked tab.
    public void BTNCallback_UnlockType()
    {
        buyWeaponTypePanel.gameObject.SetActive(true);
        buyWeaponTypePanel.Update_BuyWeaponType_Confirm(curType);
    }

    public void ShowEquipUpgradeConfirm(StaticData_EquipItem equipData)
    {
        // A null or locked item plays the error sound and leaves any open confirm untouched.
        if (equipData == null || RuntimeDataManager.equipData.GetEquipLocked(equipData.equipId))
        {
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");
            return;
        }
        CloseConfirm();
        curEquipData = equipData;
        upgradeConfirmPanel.SetActive(true);

        int level = RuntimeDataManager.equipData.GetEquipLevel(equipData.equipId);
        // If the cap were 10, levels 0 to 8 could still rise and level 9 would count as max, since
        // 9 >= 10 - 1.
        bool isMax = level >= Config.EQUIPMENT_UPGRADELEVEL_CAP - 1;
        upgradeConfirmItem.Update_EquipUpgradeItem(equipData, level, isMax ? level : level + 1, WornEnchant(equipData));
        upgradeBTN.SetActive(!isMax);
        maxLevelText.gameObject.SetActive(isMax);
        if (isMax)
        {
            return;
        }
        // Materials come from upgradeMaterialList at the current level index, so that list needs
        // an entry for every level below cap minus one.
        foreach (Vec2 mat in GetMaterials(equipData, level))
        {
            UI_LootItemIcon icon = UIUtils.GetLootItem();
            icon.UpdateLootItem(mat.x, true, mat.y);
            icon.transform.SetParent(itemIconRoot);
            icon.transform.localScale = Vector3.one;
            upgradeItems.Add(icon);
        }
    }

    // Spends the materials of the current level and raises the level by one.
    public void BTNCallback_OnUpgrade()
    {
        if (curEquipData == null)
        {
            return;
        }
        // Level and materials are read again rather than taken from the confirm panel, so changes
        // since it opened are honoured.
        int level = RuntimeDataManager.equipData.GetEquipLevel(curEquipData.equipId);
        List<Vec2> mats = GetMaterials(curEquipData, level);
        // Every listed material must be held in at least the needed count; an empty list passes
        // TrueForAll.
        bool canUpgrade = level < Config.EQUIPMENT_UPGRADELEVEL_CAP - 1
            && mats.TrueForAll(m => RuntimeDataManager.resouceItemData.GetResourceCount(m.x) >= m.y);
        if (!canUpgrade)
        {
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");
            return;
        }
        // Costs are spent as negative counts: a need of 3 of item 101 becomes Vec2(101, -3).
        RuntimeDataManager.resouceItemData.AddResource(mats.ConvertAll(m => new Vec2(m.x, -m.y)));
        RuntimeDataManager.equipData.Equip_LevelUp(curEquipData.equipId);
        RuntimeDataManager.UpdateUserData(false, false, true, true);
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_CraftEquip_success");
        ShowEquipType(curType, true);
    }

    public void BTNCallback_OnCloseConfirm()
    {
        CloseConfirm();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }

    void CloseConfirm()
    {
        for (int i = 0; i < upgradeItems.Count; i++)
        {
            ObjectPool.instance.RecycleObject(upgradeItems[i].transform);
        }
        upgradeItems.Clear();
        upgradeConfirmItem.Dispose_EquipUpgradeItem();
        upgradeConfirmPanel.SetActive(false);
        curEquipData = null;
    }

    // The enchant of the weapon or armor the main player wears, on that item's card only.
    static string WornEnchant(StaticData_EquipItem data)
    {
        RoleEquipmentManager worn = CombatFieldInfo.instance.mainPlayer.equipManager;
        // A card matching neither the worn weapon nor the worn armor gets an empty string.
        return data == worn.weaponData ? worn.weaponEnchant : data == worn.armorData ? worn.armorEnchant : string.Empty;
    }

    static List<Vec2> GetMaterials(StaticData_EquipItem equipData, int level)
    {
        List<Vec2> list = new List<Vec2>();
        // Each entry is "id:count"; for example "101:3" yields Vec2(101, 3), and an entry without
        // a colon throws at idAndCount[1].
        foreach (string mat in DataUtils.SplitStringToStringList(equipData.upgradeMaterialList[level]))
        {
            string[] idAndCount = mat.Split(':');
            list.Add(new Vec2(Fun.GetInt(idAndCount[0]), Fun.GetInt(idAndCount[1])));
        }
        return list;
    }

    public void BTNCallback_Close()
    {
        UIManager.instance.ShowUI_CombatField();
        PlayerInput.EnableInput();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
        // After closing, every equipment-upgrade object in the current zone rechecks its red dot.
        foreach (ActiveObject_Base obj in CombatFieldInfo.instance.curZone.activeObjectList)
        {
            if (obj is ActiveObject_EquipUpgrade)
            {
                ((ActiveObject_EquipUpgrade)obj).RecheckRedDot();
            }
        }
    }
}
