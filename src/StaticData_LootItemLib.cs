/*
 * Loads the loot item table from a tab-separated file under the persistent path into itemList plus
 * three per-type arrays, and serves id lookups and weighted random draws. InitGameData must run
 * before any other member, because GetLootItemById and GetRandomItems read the arrays it fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StaticData_LootItemLib : GameData
{
    public StaticData_LootItem[] itemList;
    public StaticData_LootItem[] itemList_skill;
    public StaticData_LootItem[] itemList_resource;
    public StaticData_LootItem[] itemList_attrPassive;

    public StaticData_LootItemLib()
    {
        dataName = "StaticData_LootItemLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_LootItem> tempList = new List<StaticData_LootItem>();
        // Trailing newlines are dropped before the split on '\n', so a final empty line is not
        // parsed; rows 0 and 1 are headers and are skipped.
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/LootItemLib.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            // Each row needs at least 13 tab-separated columns; a shorter row throws
            // IndexOutOfRangeException, and an unknown type name makes Enum.Parse throw.
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_LootItem tempItem = new StaticData_LootItem();
            tempItem.itemId = Fun.GetInt(itemStrList[0]);
            tempItem._itemName = itemStrList[1];
            tempItem._itemDes = itemStrList[2];
            tempItem._itemLootHint = itemStrList[3];
            tempItem.itemType = (EnumDefine.ENUM_ItemType)System.Enum.Parse(typeof(EnumDefine.ENUM_ItemType), itemStrList[4].Trim());
            tempItem.iconName = itemStrList[5].Trim();
            tempItem.iconRareLv = Fun.GetInt(itemStrList[6]);
            tempItem.isSecrect = Fun.GetBool(itemStrList[7]);
            tempItem.randWeight = Fun.GetInt(itemStrList[8]);
            tempItem.randWeight_Hard = Fun.GetInt(itemStrList[9]);
            tempItem.itemValue = Fun.GetInt(itemStrList[10]);
            tempItem.param1 = itemStrList[11].Trim();
            tempItem.param2 = itemStrList[12].Trim();
            tempList.Add(tempItem);
        }
        itemList = tempList.ToArray();
        itemList_skill = tempList.FindAll(x => x.itemType == EnumDefine.ENUM_ItemType.E_Skill).ToArray();
        itemList_resource = tempList.FindAll(x => x.itemType == EnumDefine.ENUM_ItemType.E_Resource).ToArray();
        itemList_attrPassive = tempList.FindAll(x => x.itemType == EnumDefine.ENUM_ItemType.E_AttrPassive).ToArray();
    }

    public StaticData_LootItem GetLootItemById(int id)
    {
        // Linear scan: the first row with a duplicated id wins, and an unknown id gives null.
        for (int i = 0; i < itemList.Length; i++)
        {
            if (itemList[i].itemId == id)
            {
                return itemList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Draws count (itemId, 1) pairs. Each draw picks one entry by weight from "[itemId:weight]…"
    /// and "[ENUM_ItemType name:weight]…"; a type entry then picks an item of that type with
    /// itemValue >= minValue by its randWeight (randWeight_Hard off Normal difficulty).
    /// </summary>
    public List<Vector2> GetRandomItems(string idWeights, string typeWeights, int count, int minValue)
    {
        List<Vector2> result = new List<Vector2>();
        List<string> entries = new List<string>(DataUtils.SplitStringToStringList(idWeights));
        entries.AddRange(DataUtils.SplitStringToStringList(typeWeights));
        int total = 0;
        // Id and type entries are summed alike; for example, entries 101:3 and E_Skill:1 give 4.
        // Each entry must contain ':' or Split(...)[1] throws.
        for (int i = 0; i < entries.Count; i++) total += Fun.GetInt(entries[i].Split(':')[1]);
        bool isHard = RuntimeDataManager.worldData != null && RuntimeDataManager.worldData.curDifficuty != EnumDefine.ENUM_Difficuty.E_Normal;
        // With no entries or a zero total, no draws are made and the list comes back empty.
        for (int n = 0; n < count && total > 0; n++)
        {
            // The roll falls in [0, total): with a total of 4, rolls 0 to 2 land on id 101 and
            // roll 3 on E_Skill as the loop subtracts each weight in turn.
            int roll = Random.Range(0, total);
            for (int i = 0; i < entries.Count; i++)
            {
                string[] kv = entries[i].Split(':');
                int weight = Fun.GetInt(kv[1]);
                if (roll >= weight) { roll -= weight; continue; }
                // Keys starting with E_ are parsed as item types; anything else is parsed as an
                // item id.
                if (kv[0].Trim().StartsWith("E_"))
                {
                    EnumDefine.ENUM_ItemType type = (EnumDefine.ENUM_ItemType)System.Enum.Parse(typeof(EnumDefine.ENUM_ItemType), kv[0].Trim());
                    // The pool keeps only items of that type worth at least minValue whose weight
                    // for the current difficulty is positive.
                    List<StaticData_LootItem> pool = new List<StaticData_LootItem>(itemList).FindAll(x => x.itemType == type && x.itemValue >= minValue && (isHard ? x.randWeight_Hard : x.randWeight) > 0);
                    int sum = 0;
                    pool.ForEach(x => sum += isHard ? x.randWeight_Hard : x.randWeight);
                    // When no item is eligible, this draw adds nothing, so the result can be
                    // shorter than count.
                    if (sum <= 0) break;
                    int r = Random.Range(0, sum);
                    for (int j = 0; j < pool.Count; j++)
                    {
                        int w = isHard ? pool[j].randWeight_Hard : pool[j].randWeight;
                        if (r < w) { result.Add(new Vector2(pool[j].itemId, 1)); break; }
                        r -= w;
                    }
                }
                else
                {
                    result.Add(new Vector2(Fun.GetInt(kv[0]), 1));
                }
                break;
            }
        }
        return result;
    }
}
