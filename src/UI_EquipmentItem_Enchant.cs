/*
 * Fills one enchantment row with a localized attribute label chosen by type and the value as plain
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EquipmentItem_Enchant : MonoBehaviour
{
    public Text attrTitle;
    public Text attrValue;

    /// <summary>
    /// Each of the six listed types maps to its own language key. Any other type leaves the
    /// previous title, which a pooled row may still hold from earlier use. The value is shown as
    /// given, e.g. 5 becomes "5".
    /// </summary>
    public void UpdateEnchantItem(EnumDefine.ENUM_CombatFieldAttrType type, int value)
    {
        switch (type)
        {
            case EnumDefine.ENUM_CombatFieldAttrType.E_MoveSpeed:
                attrTitle.text = StaticDataManager.languageLib.GetLanaguage("uiText_basicAttrName_SPD");
                break;
            case EnumDefine.ENUM_CombatFieldAttrType.E_MaxHPValue:
                attrTitle.text = StaticDataManager.languageLib.GetLanaguage("uiText_basicAttrName_HP");
                break;
            case EnumDefine.ENUM_CombatFieldAttrType.E_BaseATK:
                attrTitle.text = StaticDataManager.languageLib.GetLanaguage("uiText_basicAttrName_ATK");
                break;
            case EnumDefine.ENUM_CombatFieldAttrType.E_BaseDEF:
                attrTitle.text = StaticDataManager.languageLib.GetLanaguage("uiText_basicAttrName_DEF");
                break;
            case EnumDefine.ENUM_CombatFieldAttrType.E_Crit:
                attrTitle.text = StaticDataManager.languageLib.GetLanaguage("uiText_basicAttrName_CRT");
                break;
            case EnumDefine.ENUM_CombatFieldAttrType.E_Cooldown:
                attrTitle.text = StaticDataManager.languageLib.GetLanaguage("uiText_basicAttrName_CD");
                break;
        }

        attrValue.text = value.ToString();
    }
}
