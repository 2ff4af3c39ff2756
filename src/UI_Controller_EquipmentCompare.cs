using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Compares the equipment on the ground (with its enchant) with the one worn, above the pick button.
/// </summary>
public class UI_Controller_EquipmentCompare : MonoBehaviour
{
    public Text newEquipText;
    public Text curEquipText;

    public void UpdateEquipmentCompare(StaticData_LootItem lootData, string enchant)
    {
        RoleEquipmentManager worn = CombatFieldInfo.instance.mainPlayer.equipManager;
        bool isWpn = lootData.itemType == EnumDefine.ENUM_ItemType.E_EquipWPN;
        StaticData_EquipItem data = StaticDataManager.equipmentLib.GetEquipmentById(lootData.itemId);
        newEquipText.text = Describe(data, RuntimeDataManager.equipData.GetEquipLevel(lootData.itemId), enchant);
        curEquipText.text = isWpn ? Describe(worn.weaponData, worn.wpnLevel, worn.weaponEnchant) : Describe(worn.armorData, worn.armorLevel, worn.armorEnchant);
        gameObject.SetActive(true);
    }

    // Name, then attack, defence and health at the level, then the enchant's attributes.
    static string Describe(StaticData_EquipItem data, int level, string enchant)
    {
        if (data == null)
            return string.Empty;
        string s = data.equipName + "\nATK " + At(data.baseAtk, level) + "  DEF " + At(data.baseDef, level) + "  HP " + At(data.baseHP, level);
        var attrs = RoleEquipmentManager.ParseAttr(enchant);
        for (int i = 0; i < attrs.Count; i++)
            s += "\n" + attrs[i].Key + " +" + attrs[i].Value;
        return s;
    }

    static int At(int[] list, int level)
    {
        return list == null || list.Length == 0 ? 0 : list[Mathf.Clamp(level, 0, list.Length - 1)];
    }
}
