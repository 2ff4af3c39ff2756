using UnityEngine;

/// <summary>
/// Compares the equipment on the ground (with its enchant) with the one worn, above the pick button:
/// one equipment card for each.
/// </summary>
public class UI_Controller_EquipmentCompare : MonoBehaviour
{
    public UI_EquipUpgrade_Item newEquipItem;
    public UI_EquipUpgrade_Item curEquipItem;

    public void UpdateEquipmentCompare(StaticData_LootItem lootData, string enchant)
    {
        RoleEquipmentManager worn = CombatFieldInfo.instance.mainPlayer.equipManager;
        bool isWpn = lootData.itemType == EnumDefine.ENUM_ItemType.E_EquipWPN;
        int level = RuntimeDataManager.equipData.GetEquipLevel(lootData.itemId);
        newEquipItem.Update_EquipUpgradeItem(StaticDataManager.equipmentLib.GetEquipmentById(lootData.itemId), level, level, enchant, true);
        if (isWpn)
            curEquipItem.Update_EquipUpgradeItem(worn.weaponData, worn.wpnLevel, worn.wpnLevel, worn.weaponEnchant, true);
        else
            curEquipItem.Update_EquipUpgradeItem(worn.armorData, worn.armorLevel, worn.armorLevel, worn.armorEnchant, true);
        gameObject.SetActive(true);
    }
}
