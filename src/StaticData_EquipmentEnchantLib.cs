/*
 * Loads the enchant table and draws the text of one enchant at random, weighted by each row's
 * weight. Rows with a weight of zero or below are left out. totalWeight is the sum of the kept
 * weights, and GetRandomEnchant relies on it to set the range of its draw.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StaticData_EquipmentEnchantLib : GameData {

    public int totalWeight;
	public StaticData_EquipmentEnchantItem[] enchantList;

	public StaticData_EquipmentEnchantLib()
	{
		dataName = "StaticData_EquipmentEnchantLib";
	}

	public override void InitGameData ()
	{
		base.InitGameData ();
		//读取本地文件
		List<StaticData_EquipmentEnchantItem> itemList = new List<StaticData_EquipmentEnchantItem>();
		//设置地址
		byte[] bytes =File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/EquipmentEnchantLib.bytes");
		string text = DataUtils.GetString(bytes);
		string[] lineArray = text.TrimEnd('\n').Split('\n');
        // The sum is reset so that a repeated load does not add onto the previous total.
        totalWeight = 0;

        for (int i = 2; i < lineArray.Length; i++)
        {
			string[] fieldArray = lineArray[i].Split('\t');
			int weight = Fun.GetInt(fieldArray[2]);
			if(weight>0)
			{
				StaticData_EquipmentEnchantItem item = new StaticData_EquipmentEnchantItem();
				item.enchantId = Fun.GetInt(fieldArray[0]);
				item.enchantStr=fieldArray[1];
                item.enchantWeight = weight;
                totalWeight += weight;
				itemList.Add(item);
			}
		}
		enchantList = itemList.ToArray ();
	}

    public string GetRandomEnchant()
    {
        // Random.Range with int bounds excludes the upper bound, so randvalue lies in
        // 0..totalWeight-1. With weights 3, 5 and 2, a draw of 6 fails 6<3 and drops to 3, then
        // passes 3<5, so the second entry is picked. With no entries the loop does not run and an
        // empty string comes back.
        int randvalue = Random.Range(0, totalWeight);
        for (int i=0;i<enchantList.Length;i++)
        {
            if(randvalue < enchantList[i].enchantWeight)
            {
                return enchantList[i].enchantStr;
            }
            randvalue -= enchantList[i].enchantWeight;
        }
        return string.Empty;
    }
}
