/*
 * Keeps one buff entry per id. Adding replaces any existing entry, removal takes the item out of
 * the list before calling OnRemoveBuff, and UpdateBuff advances each buff and drops the expired
 * ones.
 */
using System.Collections.Generic;

public class RoleBuffManager
{
	public CombatRole owner;
	public List<RoleBuffItem> buffList = new List<RoleBuffItem>();

	public RoleBuffManager(CombatRole o)
	{
		owner = o;
	}

	public RoleBuffItem GetBuffById(int buffId)
	{
		for (int i = 0; i < buffList.Count; i++)
		{
			if (buffList[i].buffData.buffId == buffId)
				return buffList[i];
		}
		return null;
	}

	// A buff already on the role is refreshed; a stacking one adds its value up to maxStack.
	public void AddBuff(int buffId, int value)
	{
		StaticData_BuffItem data = StaticDataManager.buffLib.GetBuffById(buffId);
		if (data == null)
			return;
		RoleBuffItem old = GetBuffById(buffId);
		// Example: 2 stacked plus 3 with maxStack 4 gives 4. A non-stacking buff just takes the
		// new value.
		if (old != null && data.buffMaxStack > 1)
			value = System.Math.Min(old.value + value, data.buffMaxStack);
		// The old entry's effect is undone before the new one applies, so effects such as the
		// max-HP debuff are never doubled.
		RemoveBuffById(buffId);
		RoleBuffItem item = new RoleBuffItem(owner, data, value);
		buffList.Add(item);
		item.OnAddBuff();
	}

	public void RemoveBuffById(int buffId)
	{
		RoleBuffItem item = GetBuffById(buffId);
		if (item == null)
			return;
		buffList.Remove(item);
		item.OnRemoveBuff();
	}

	public void RemoveAllBuff()
	{
		for (int i = buffList.Count - 1; i >= 0; i--)
		{
			RoleBuffItem item = buffList[i];
			buffList.RemoveAt(i);
			item.OnRemoveBuff();
		}
	}

	public void UpdateBuff(float dt)
	{
		for (int i = buffList.Count - 1; i >= 0; i--)
		{
			// A tick's damage can run code that changes the list, so the index and the item are
			// checked again.
			if (i >= buffList.Count)
				continue;
			RoleBuffItem item = buffList[i];
			item.UpdateBuff(dt);
			if (item.isFinished && buffList.Contains(item))
			{
				buffList.Remove(item);
				item.OnRemoveBuff();
			}
		}
	}
}
