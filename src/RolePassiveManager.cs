/*
 * Keeps a role's passives as one stacked item per passive id. Adding raises an item's value and
 * creates the item from the static table if it is new. Removing lowers the value, and once it
 * would fall to zero or below the item runs OnRemovePassive and is dropped. Hits from the owner go
 * through OnHitRoles.
 */
using System.Collections.Generic;

public class RolePassiveManager
{
	public CombatRole owner;
	public List<RolePassiveItem> passiveList = new List<RolePassiveItem>();

	public RolePassiveManager(CombatRole o)
	{
		owner = o;
	}

	public RolePassiveItem GetPassiveById(int id)
	{
		for (int i = 0; i < passiveList.Count; i++)
		{
			if (passiveList[i].passiveData.passiveId == id)
				return passiveList[i];
		}
		return null;
	}

	public void AddPassiveById(int id, int value, bool isSync)
	{
		RolePassiveItem item = GetPassiveById(id);
		if (item == null)
		{
			StaticData_RolePassiveItem data = StaticDataManager.passiveLib.GetPassiveById(id);
			// Ids missing from the static table are ignored, so nothing is added.
			if (data == null)
				return;
			// Only E_Revive rows get the revive subclass; every other type becomes the plain item.
			item = data.passiveType == "E_Revive" ? new RolePassiveItem_Revive(owner, data) : new RolePassiveItem(owner, data);
			passiveList.Add(item);
		}
		// New and existing items both add to their current value, e.g. 2 already stacked plus 3
		// gives 5.
		item.SetValue(item.value + value);
	}

	public void RemovePassive(int id, int value, bool isSync)
	{
		RolePassiveItem item = GetPassiveById(id);
		if (item == null)
			return;
		// Example: value 5 minus 2 leaves 3; minus 5 or more removes the item.
		if (item.value - value > 0)
		{
			item.SetValue(item.value - value);
			return;
		}
		item.OnRemovePassive();
		passiveList.Remove(item);
	}

	// Fire and poison passives put their buff, worth the level's param1, on the living roles hit that did not block, dodge or shield it.
	public void OnHitRoles(List<CombatRole> hitRoles)
	{
		for (int i = 0; i < passiveList.Count; i++)
		{
			string type = passiveList[i].passiveData.passiveType;
			// Types other than fire and poison map to 0 and are skipped.
			int buffId = type == "E_Fire" ? Config.BUFF_FIRE : type == "E_Poison" ? Config.BUFF_POISON : 0;
			if (buffId == 0)
				continue;
			int value = passiveList[i].GetLevelParam();
			for (int j = 0; j < hitRoles.Count; j++)
			{
				CombatRole role = hitRoles[j];
				if (role != null && !role.isDie && !role.isBlockState && !role.roleAttr.isMiss && !role.isCleanDamage)
					CombatFieldUtils.AddBuff(owner, role, buffId, value);
			}
		}
	}

	public void RemoveAllPassive()
	{
		for (int i = 0; i < passiveList.Count; i++)
			passiveList[i].OnRemovePassive();
		passiveList.Clear();
	}
}
