/*
 * Loads base attribute rows from RoleAttrLib.bytes into attrList during InitGameData;
 * GetAttrItemById then searches that array, so it needs the load to have happened.
 */
using System.Collections.Generic;
using System.IO;

public class StaticData_RoleAttrLib : GameData
{
    public StaticData_RoleAttrItem[] attrList;

    public StaticData_RoleAttrLib()
    {
        dataName = "StaticData_RoleAttrLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_RoleAttrItem> tempList = new List<StaticData_RoleAttrItem>();
        // Rows 0 and 1 are headers; each data row needs 9 tab-separated columns.
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/RoleAttrLib.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_RoleAttrItem tempItem = new StaticData_RoleAttrItem();
            tempItem.attrId = Fun.GetInt(itemStrList[0]);
            // maxHP and atk are read as integers; the numeric columns after them are read as
            // floats.
            tempItem.maxHP = Fun.GetInt(itemStrList[1]);
            tempItem.atk = Fun.GetInt(itemStrList[2]);
            tempItem.def = Fun.GetFloat(itemStrList[3]);
            tempItem.crit = Fun.GetFloat(itemStrList[4]);
            tempItem.critBonus = Fun.GetFloat(itemStrList[5]);
            tempItem.moveSpeed = Fun.GetFloat(itemStrList[6]);
            // The param columns are only trimmed; their meaning is left to callers.
            tempItem.param1 = itemStrList[7].Trim();
            tempItem.param2 = itemStrList[8].Trim();
            tempList.Add(tempItem);
        }
        attrList = tempList.ToArray();
    }

    public StaticData_RoleAttrItem GetAttrItemById(int id)
    {
        // Linear scan; the first match wins, and the result is null when no row has the id.
        for (int i = 0; i < attrList.Length; i++)
        {
            if (attrList[i].attrId == id)
            {
                return attrList[i];
            }
        }
        return null;
    }
}
