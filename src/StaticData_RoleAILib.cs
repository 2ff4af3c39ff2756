/*
 * Loads AI profiles from RoleAILib.bytes and replaces each listed action id with its row from
 * roleAIActionItemLib, so that table has to be loaded first.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class StaticData_RoleAILib : GameData
{
    public StaticData_RoleAIItem[] aiList;

    public StaticData_RoleAILib()
    {
        dataName = "StaticData_RoleAILib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_RoleAIItem> tempList = new List<StaticData_RoleAIItem>();
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/RoleAILib.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_RoleAIItem tempItem = new StaticData_RoleAIItem();
            tempItem.aiId = Fun.GetInt(itemStrList[0]);
            // Action ids come as a list; an id missing from the action table leaves a null slot at
            // that position in aiActionList.
            string[] ids = DataUtils.SplitStringToStringList(itemStrList[1]);
            tempItem.aiActionList = new StaticData_RoleAIActionItem[ids.Length];
            for (int j = 0; j < ids.Length; j++)
            {
                tempItem.aiActionList[j] = StaticDataManager.roleAIActionItemLib.GetAIActionItemById(Fun.GetInt(ids[j]));
            }
            tempItem.param1 = itemStrList[2].Trim();
            tempItem.param2 = itemStrList[3].Trim();
            // The fifth column holds four comma-separated numbers taken as x, y, width and height,
            // as in "1,2,3,4"; fewer than four throws.
            string[] rect = itemStrList[4].Split(',');
            tempItem.distanceCombat = new Rect(Fun.GetFloat(rect[0]), Fun.GetFloat(rect[1]), Fun.GetFloat(rect[2]), Fun.GetFloat(rect[3]));
            tempList.Add(tempItem);
        }
        aiList = tempList.ToArray();
    }

    public StaticData_RoleAIItem GetRoleAIById(int id)
    {
        // Linear scan; the first matching aiId wins, otherwise null.
        for (int i = 0; i < aiList.Length; i++)
        {
            if (aiList[i].aiId == id)
            {
                return aiList[i];
            }
        }
        return null;
    }
}
