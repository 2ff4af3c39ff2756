/*
 * Reads TalentLib.bytes into talentList, one StaticData_TalentItem per row after the first two
 * lines, and offers a lookup by talent id. The type column is converted to ENUM_TalentType during
 * loading, so one bad name stops the whole load.
 */
using System.Collections.Generic;
using System.IO;

public class StaticData_TalentLib : GameData
{
    public StaticData_TalentItem[] talentList;

    public StaticData_TalentLib()
    {
        dataName = "StaticData_TalentLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_TalentItem> tempList = new List<StaticData_TalentItem>();
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/TalentLib.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_TalentItem tempItem = new StaticData_TalentItem();
            tempItem.talentId = Fun.GetInt(itemStrList[0]);
            tempItem._talentName = itemStrList[1];
            tempItem._talentDes = itemStrList[2];
            tempItem.talentIcon = itemStrList[3].Trim();
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name
            // ENUM_TalentType does not define.
            tempItem.talentType = (EnumDefine.ENUM_TalentType)System.Enum.Parse(typeof(EnumDefine.ENUM_TalentType), itemStrList[4].Trim());
            tempItem.talentMaxStack = Fun.GetInt(itemStrList[5]);
            tempItem.param1 = itemStrList[6].Trim();
            tempItem.param2 = itemStrList[7].Trim();
            tempList.Add(tempItem);
        }
        talentList = tempList.ToArray();
    }

    public StaticData_TalentItem GetTalentById(int id)
    {
        for (int i = 0; i < talentList.Length; i++)
        {
            if (talentList[i].talentId == id)
            {
                return talentList[i];
            }
        }
        // No talent with that id gives null; with duplicate ids the earliest row is returned.
        return null;
    }
}
