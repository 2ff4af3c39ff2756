/*
 * Holds a role's weapon and armor and keeps their stat bonuses applied. Equipping a slot first
 * subtracts the pairs that slot applied before, then applies the new item's HP, crit, per-level
 * attributes and enchant. Per-level tables are indexed by the item's saved level, clamped to the
 * ends of the table. baseATK and baseDef are read on demand from both slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleEquipmentManager
{
	public CombatRole owner;
	public StaticData_EquipItem weaponData;
	public StaticData_EquipItem armorData;
	public int wpnLevel;
	public int armorLevel;
	public string weaponEnchant = string.Empty;
	public string armorEnchant = string.Empty;

	/// <summary>
	/// What was added to roleAttr for the weapon, kept so the exact amounts can be subtracted on
	/// the next equip.
	/// </summary>
	List<KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>> wpnAttrList = new List<KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>>();
	List<KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>> armorAttrList = new List<KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>>();

	public RoleEquipmentManager(CombatRole o)
	{
		owner = o;
	}

	public float baseATK
	{
		get { return GetValue(weaponData, wpnLevel, d => d.baseAtk) + GetValue(armorData, armorLevel, d => d.baseAtk); }
	}

	public float baseDef
	{
		get { return GetValue(weaponData, wpnLevel, d => d.baseDef) + GetValue(armorData, armorLevel, d => d.baseDef); }
	}

	static float GetValue(StaticData_EquipItem data, int level, System.Func<StaticData_EquipItem, int[]> field)
	{
		if (data == null || field(data) == null || field(data).Length == 0)
			return 0f;
		int[] list = field(data);
		// Level 5 with a 3-entry table reads index 2; a negative level reads index 0.
		return list[Mathf.Clamp(level, 0, list.Length - 1)];
	}

	static T GetAtLevel<T>(T[] list, int level)
	{
		if (list == null || list.Length == 0)
			return default(T);
		return list[Mathf.Clamp(level, 0, list.Length - 1)];
	}

	// Returns the skill the weapon gives at its level, or null.
	public StaticData_SkillItem EquipWeapon(int equipId, string enchant)
	{
		weaponData = StaticDataManager.equipmentLib.GetEquipmentById(equipId);
		// An unknown id gives null data and level 0, and ApplyAttr then only removes the old
		// bonuses, leaving the slot empty.
		wpnLevel = weaponData == null ? 0 : RuntimeDataManager.equipData.GetEquipLevel(equipId);
		weaponEnchant = enchant;
		ApplyAttr(wpnAttrList, weaponData, wpnLevel, enchant);
		return weaponData == null ? null : GetAtLevel(weaponData.skillDataList, wpnLevel);
	}

	public StaticData_SkillItem EquipArmor(int equipId, string enchant)
	{
		armorData = StaticDataManager.equipmentLib.GetEquipmentById(equipId);
		armorLevel = armorData == null ? 0 : RuntimeDataManager.equipData.GetEquipLevel(equipId);
		armorEnchant = enchant;
		ApplyAttr(armorAttrList, armorData, armorLevel, enchant);
		return armorData == null ? null : GetAtLevel(armorData.skillDataList, armorLevel);
	}

	void ApplyAttr(List<KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>> list, StaticData_EquipItem data, int level, string enchant)
	{
		// Undoing first means equipping the same item again does not stack its bonuses.
		for (int i = 0; i < list.Count; i++)
			owner.roleAttr.AdjustAttr(list[i].Key, -list[i].Value);
		list.Clear();
		if (data != null)
		{
			list.Add(new KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>(EnumDefine.ENUM_CombatFieldAttrType.E_MaxHPValue, GetAtLevel(data.baseHP, level)));
			list.Add(new KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>(EnumDefine.ENUM_CombatFieldAttrType.E_Crit, GetAtLevel(data.baseCrit, level)));
			list.AddRange(ParseAttr(GetAtLevel(data.attrStr, level)));
			list.AddRange(ParseAttr(enchant));
		}
		for (int i = 0; i < list.Count; i++)
			owner.roleAttr.AdjustAttr(list[i].Key, list[i].Value);
	}

	// "[E_BaseATK:5][ATTR:E_Crit:2]" -> pairs; unknown names are skipped.
	public static List<KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>> ParseAttr(string str)
	{
		List<KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>> result = new List<KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>>();
		if (string.IsNullOrEmpty(str))
			return result;
		string[] paramList = DataUtils.SplitStringToStringList(str);
		for (int i = 0; i < paramList.Length; i++)
		{
			string[] paramA = paramList[i].Split(':');
			// An "ATTR" prefix shifts the name and value one place along. An entry without a
			// value, or with a name that does not parse, adds nothing.
			int k = paramA[0] == "ATTR" ? 1 : 0;
			EnumDefine.ENUM_CombatFieldAttrType type;
			if (paramA.Length > k + 1 && System.Enum.TryParse(paramA[k].Trim(), out type))
				result.Add(new KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>(type, Fun.GetFloat(paramA[k + 1])));
		}
		return result;
	}
}
