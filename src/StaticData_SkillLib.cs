/*
 * Loads SkillLib.bytes from the persistent path into skillList, one StaticData_SkillItem per row,
 * and finds a skill by its id. InitGameData must run before GetSkillById, since the lookup reads
 * skillList.
 */
using System.Collections.Generic;
using System.IO;

public class StaticData_SkillLib : GameData
{
    public StaticData_SkillItem[] skillList;

    public StaticData_SkillLib()
    {
        dataName = "StaticData_SkillLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_SkillItem> tempList = new List<StaticData_SkillItem>();
        // TrimEnd drops trailing newlines so the final Split yields no empty last row; a blank row
        // in the middle still splits to one field and throws at itemStrList[1].
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/SkillLib.bytes")).TrimEnd('\n').Split('\n');
        // Starts at index 2, skipping the first two lines; every later row needs at least ten
        // tab-separated columns.
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_SkillItem tempItem = new StaticData_SkillItem();
            tempItem.skillId = Fun.GetInt(itemStrList[0]);
            tempItem._skillName = itemStrList[1];
            tempItem._skillDes = itemStrList[2];
            tempItem.skillIcon = itemStrList[3].Trim();
            tempItem.actionName = itemStrList[4].Trim();
            tempItem.skillMP = Fun.GetInt(itemStrList[5]);
            tempItem.skillRage = Fun.GetInt(itemStrList[6]);
            tempItem.skillCooldown = Fun.GetFloat(itemStrList[7]);
            tempItem.param1 = itemStrList[8].Trim();
            tempItem.param2 = itemStrList[9].Trim();
            tempList.Add(tempItem);
        }
        skillList = tempList.ToArray();
    }

    public StaticData_SkillItem GetSkillById(int id)
    {
        for (int i = 0; i < skillList.Length; i++)
        {
            if (skillList[i].skillId == id)
            {
                return skillList[i];
            }
        }
        // With duplicate ids the first row wins; an unknown id gives null.
        return null;
    }
}
