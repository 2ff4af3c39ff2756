/*
 * Loads passive rows from RolePassiveLib.bytes into passiveList and normalises the per-level
 * material and price columns into arrays of equal length. GetPassiveById looks rows up by id after
 * InitGameData has run.
 */
using System.Collections.Generic;
using System.IO;

public class StaticData_RolePassiveLib : GameData
{
    public StaticData_RolePassiveItem[] passiveList;

    public StaticData_RolePassiveLib()
    {
        dataName = "StaticData_RolePassiveLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_RolePassiveItem> tempList = new List<StaticData_RolePassiveItem>();
        // Rows 0 and 1 are headers; each data row needs 14 tab-separated columns.
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/RolePassiveLib.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_RolePassiveItem tempItem = new StaticData_RolePassiveItem();
            tempItem.passiveId = Fun.GetInt(itemStrList[0]);
            tempItem._passiveName = itemStrList[1];
            tempItem._passiveDes = itemStrList[2];
            tempItem._passiveLockDes = itemStrList[3];
            tempItem.passiveDesigner = itemStrList[4].Trim();
            tempItem.passiveResId = Fun.GetInt(itemStrList[5]);
            tempItem.maxStar = Fun.GetInt(itemStrList[6]);
            tempItem.isItemPassive_Normal = Fun.GetBool(itemStrList[7]);
            tempItem.isItemPassive_Hard = Fun.GetBool(itemStrList[8]);
            // One brace group per level, e.g. "{101:5,102:3}{}"; both lists are padded to maxStar
            // with their last entry.
            string[] mats = DataUtils.SplitStringToStringListBrace(itemStrList[9]);
            string[] prices = DataUtils.SplitStringToStringList(itemStrList[10]);
            // Both arrays take the largest of maxStar and the two list lengths, so they can exceed
            // maxStar: maxStar 3 with 2 material groups and 4 prices gives 4 slots.
            int count = System.Math.Max(tempItem.maxStar, System.Math.Max(mats.Length, prices.Length));
            tempItem.upgradeMaterialList = new string[count];
            tempItem.upgradePriceList = new int[count];
            for (int j = 0; j < count; j++)
            {
                // An empty material column fills every slot with an empty string; otherwise groups
                // A and B with a count of 4 give A, B, B, B.
                tempItem.upgradeMaterialList[j] = mats.Length == 0 ? "" : mats[System.Math.Min(j, mats.Length - 1)];
                // An empty price column gives 0 in every slot; prices 10 and 20 with a count of 3
                // give 10, 20, 20.
                tempItem.upgradePriceList[j] = prices.Length == 0 ? 0 : Fun.GetInt(prices[System.Math.Min(j, prices.Length - 1)]);
            }
            tempItem.passiveType = itemStrList[11].Trim();
            tempItem.param1 = itemStrList[12].Trim();
            tempItem.param2 = itemStrList[13].Trim();
            tempList.Add(tempItem);
        }
        passiveList = tempList.ToArray();
    }

    public StaticData_RolePassiveItem GetPassiveById(int id)
    {
        // Linear scan; the first match wins, otherwise null.
        for (int i = 0; i < passiveList.Length; i++)
        {
            if (passiveList[i].passiveId == id)
            {
                return passiveList[i];
            }
        }
        return null;
    }
}
