/*
 * Loads role rows from RoleLib.bytes and splits list columns with
 * DataUtils.SplitStringToStringList. The attribute and AI ids stay as plain numbers for lookup
 * elsewhere, and GetRoleItemById needs the load to have run first.
 */
using System.Collections.Generic;
using System.IO;

public class StaticData_RoleLib : GameData
{
    public StaticData_RoleItem[] roleList;

    public StaticData_RoleLib()
    {
        dataName = "StaticData_RoleLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_RoleItem> tempList = new List<StaticData_RoleItem>();
        // Rows 0 and 1 are headers; data rows need 11 tab-separated columns.
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/RoleLib.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_RoleItem tempItem = new StaticData_RoleItem();
            tempItem.roleId = Fun.GetInt(itemStrList[0]);
            // The name is kept untrimmed, as a raw language key for roleName.
            tempItem._roleName = itemStrList[1];
            tempItem.modelResPath = DataUtils.SplitStringToStringList(itemStrList[2]);
            tempItem.attrId = Fun.GetInt(itemStrList[3]);
            tempItem.aiId = Fun.GetInt(itemStrList[4]);
            tempItem.isShowInLib = Fun.GetBool(itemStrList[5]);
            tempItem.isShowInLib_Hard = Fun.GetBool(itemStrList[6]);
            // Each element of the list column is converted with Fun.GetInt, so a three-element
            // list gives an int array of length three.
            tempItem.levelCount = System.Array.ConvertAll(DataUtils.SplitStringToStringList(itemStrList[7]), Fun.GetInt);
            tempItem.bossPortraitPath = itemStrList[8].Trim();
            tempItem.param1 = itemStrList[9].Trim();
            tempItem.param2 = itemStrList[10].Trim();
            tempList.Add(tempItem);
        }
        roleList = tempList.ToArray();
    }

    public StaticData_RoleItem GetRoleItemById(int id)
    {
        // Linear scan; the first match wins, and the result is null if the id is absent.
        for (int i = 0; i < roleList.Length; i++)
        {
            if (roleList[i].roleId == id)
            {
                return roleList[i];
            }
        }
        return null;
    }
}
