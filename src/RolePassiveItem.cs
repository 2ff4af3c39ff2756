/*
 * One passive on a role. SetValue applies param1's attributes scaled by the value and records them
 * in attrList, so OnRemovePassive can subtract exactly what was added.
 */
using System.Collections.Generic;

public class RolePassiveItem
{
	public CombatRole owner;
	public StaticData_RolePassiveItem passiveData;
	public int value;
	List<KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>> attrList = new List<KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>>();

	public RolePassiveItem(CombatRole o, StaticData_RolePassiveItem data)
	{
		owner = o;
		passiveData = data;
	}

	// Passive attribute changes scale with the stack value.
	public virtual void SetValue(int v)
	{
		// Removing first makes a new value replace the old bonus rather than add to it;
		// "[E_Crit:2]" at value 3 adds 6 crit.
		OnRemovePassive();
		value = v;
		if (passiveData.passiveType == "E_AttrChange")
		{
			List<KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>> list = RoleEquipmentManager.ParseAttr(passiveData.param1);
			for (int i = 0; i < list.Count; i++)
			{
				attrList.Add(new KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType, float>(list[i].Key, list[i].Value * value));
				owner.roleAttr.AdjustAttr(list[i].Key, list[i].Value * value);
			}
		}
	}

	// param1's entry for the passive's level ("[a][b]…", level 1 first).
	public int GetLevelParam()
	{
		string[] values = DataUtils.SplitStringToStringList(passiveData.param1);
		// With no passive save, the level counts as 1.
		int level = RuntimeDataManager.passiveData == null ? 1 : RuntimeDataManager.passiveData.GetPassiveLevel(passiveData.passiveId);
		// Levels past the list reuse its last entry and levels below 1 read the first; when the
		// split yields nothing, param1 is read as one number.
		return values.Length == 0 ? Fun.GetInt(passiveData.param1) : Fun.GetInt(values[UnityEngine.Mathf.Clamp(level - 1, 0, values.Length - 1)]);
	}

	public virtual void OnRemovePassive()
	{
		for (int i = 0; i < attrList.Count; i++)
			owner.roleAttr.AdjustAttr(attrList[i].Key, -attrList[i].Value);
		attrList.Clear();
	}
}
