/*
 * Counts items per id: AddItem sums onto an existing entry or creates it, and ResetInventory
 * empties all.
 */
using System.Collections.Generic;

public class PlayerInventoryManager
{
	public Dictionary<int, int> inventoryDic = new Dictionary<int, int>();

	public void AddItem(int itemId, int count)
	{
		if (inventoryDic.ContainsKey(itemId))
			inventoryDic[itemId] += count;
		else
			inventoryDic.Add(itemId, count);
	}

	public void ResetInventory()
	{
		inventoryDic.Clear();
	}
}
