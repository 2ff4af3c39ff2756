using UnityEngine;

// A dropped weapon or armor with its rolled enchant.
public class LootItem_Equipment : LootItem
{
	public string enchant;
}
