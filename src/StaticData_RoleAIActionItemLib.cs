/*
 * Loads AI action rows from RoleAIActionItemLib.bytes and resolves each skillId to its skill row
 * at load time, so skillLib must be initialised first. RoleAILib in turn resolves its action ids
 * through this table.
 */
using System.Collections.Generic;
using System.IO;

public class StaticData_RoleAIActionItemLib : GameData
{
    public StaticData_RoleAIActionItem[] aiActionList;

    public StaticData_RoleAIActionItemLib()
    {
        dataName = "StaticData_RoleAIActionItemLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_RoleAIActionItem> tempList = new List<StaticData_RoleAIActionItem>();
        // Rows 0 and 1 are headers; data rows need 8 tab-separated columns.
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/RoleAIActionItemLib.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_RoleAIActionItem tempItem = new StaticData_RoleAIActionItem();
            tempItem.aiActionId = Fun.GetInt(itemStrList[0]);
            tempItem.skillId = Fun.GetInt(itemStrList[1]);
            tempItem.skillData = StaticDataManager.skillLib.GetSkillById(tempItem.skillId);
            tempItem.actionWeight = Fun.GetInt(itemStrList[2]);
            tempItem.minRange = Fun.GetFloat(itemStrList[3]);
            tempItem.maxRange = Fun.GetFloat(itemStrList[4]);
            // This cooldown is the AI action's own column, read separately from
            // skillData.skillCooldown.
            tempItem.cooldown = Fun.GetFloat(itemStrList[5]);
            tempItem.param1 = itemStrList[6].Trim();
            tempItem.param2 = itemStrList[7].Trim();
            tempList.Add(tempItem);
        }
        aiActionList = tempList.ToArray();
    }

    public StaticData_RoleAIActionItem GetAIActionItemById(int id)
    {
        // Linear scan; the first match wins, and a missing id gives null, which RoleAILib stores
        // as-is.
        for (int i = 0; i < aiActionList.Length; i++)
        {
            if (aiActionList[i].aiActionId == id)
            {
                return aiActionList[i];
            }
        }
        return null;
    }
}
