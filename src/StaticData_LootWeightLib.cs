/*
 * Loads loot tables from LootWeightLib.bytes and turns a table id into random loot: it finds the
 * row and passes its weights, draw count and minimum value to
 * StaticData_LootItemLib.GetRandomItems, which must already be loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StaticData_LootWeightLib : GameData
{
    public StaticData_LootWeightItem[] lootWeightList;

    public StaticData_LootWeightLib()
    {
        dataName = "StaticData_LootWeightLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_LootWeightItem> tempList = new List<StaticData_LootWeightItem>();
        // Rows 0 and 1 are headers; each later row needs 7 tab-separated columns.
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/LootWeightLib.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_LootWeightItem tempItem = new StaticData_LootWeightItem();
            tempItem.lootWeightId = Fun.GetInt(itemStrList[0]);
            tempItem.countRange = Fun.GetVec2(itemStrList[1]);
            tempItem.idWeights = itemStrList[2].Trim();
            tempItem.typeWeights = itemStrList[3].Trim();
            tempItem.minItemValue = Fun.GetInt(itemStrList[4]);
            tempItem.param1 = itemStrList[5].Trim();
            tempItem.param2 = itemStrList[6].Trim();
            tempList.Add(tempItem);
        }
        lootWeightList = tempList.ToArray();
    }

    /// <summary>
    /// Linear search; the first match wins.
    /// </summary>
    public StaticData_LootWeightItem GetLootWeightById(int id)
    {
        for (int i = 0; i < lootWeightList.Length; i++)
        {
            if (lootWeightList[i].lootWeightId == id)
            {
                return lootWeightList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// (itemId, 1) pairs for a loot table id (e.g. Config.CHEST_LOOTID_*); countRange is inclusive.
    /// </summary>
    public List<Vector2> GetRandomLoots(int id)
    {
        StaticData_LootWeightItem item = GetLootWeightById(id);
        // An unknown id yields an empty list rather than null.
        if (item == null) return new List<Vector2>();
        // Random.Range with ints excludes its maximum, hence the + 1: a countRange of (1, 3) draws
        // 1, 2 or 3 times.
        return StaticDataManager.lootItemLib.GetRandomItems(item.idWeights, item.typeWeights, Random.Range(item.countRange.x, item.countRange.y + 1), item.minItemValue);
    }
}
