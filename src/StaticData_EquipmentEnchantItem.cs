/*
 * A plain record for one enchant row, holding its id, its text and its draw weight.
 */
using UnityEngine;


public class StaticData_EquipmentEnchantItem
{
	public int enchantId;
	public string enchantStr;
    public int enchantWeight;
}
