/*
 * Builds the talent map from two tables: TalentMap.bytes fills talentMapList and
 * TalentMapLine.bytes fills mapLineList. InitGameData loads them in that order, reusing the same
 * line array, and GetTalentMapById searches only the nodes; the lines have no lookup here.
 */
using System.Collections.Generic;
using System.IO;

public class StaticData_TalentMap : GameData
{
    public StaticData_TalentMapItem[] talentMapList;
    public StaticData_TalentMapLineItem[] mapLineList;

    public StaticData_TalentMap()
    {
        dataName = "StaticData_TalentMap";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_TalentMapItem> tempList = new List<StaticData_TalentMapItem>();
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/TalentMap.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_TalentMapItem tempItem = new StaticData_TalentMapItem();
            tempItem.talentMapId = Fun.GetInt(itemStrList[0]);
            tempItem.talentId = Fun.GetInt(itemStrList[1]);
            tempItem.mapPos = Fun.GetVec2(itemStrList[2]);
            // Columns 3 and 4 are lists split by DataUtils.SplitStringToStringList, then each
            // element is turned into an int with Fun.GetInt, giving int arrays.
            tempItem.talentConditionList = System.Array.ConvertAll(DataUtils.SplitStringToStringList(itemStrList[3]), Fun.GetInt);
            tempItem.lineIdList = System.Array.ConvertAll(DataUtils.SplitStringToStringList(itemStrList[4]), Fun.GetInt);
            tempItem.costValue = Fun.GetInt(itemStrList[5]);
            tempList.Add(tempItem);
        }
        talentMapList = tempList.ToArray();

        List<StaticData_TalentMapLineItem> lineList = new List<StaticData_TalentMapLineItem>();
        // Same layout rules as the node file: trailing newlines trimmed, first two lines skipped,
        // at least three tab-separated columns per row.
        lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/TalentMapLine.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_TalentMapLineItem lineItem = new StaticData_TalentMapLineItem();
            lineItem.lineId = Fun.GetInt(itemStrList[0]);
            // Lines use Fun.GetVector2 while nodes use Fun.GetVec2, matching the Unity Vector2 and
            // Vec2 field types.
            lineItem.lineStartPos = Fun.GetVector2(itemStrList[1]);
            lineItem.lineOffset = Fun.GetVector2(itemStrList[2]);
            lineList.Add(lineItem);
        }
        mapLineList = lineList.ToArray();
    }

    public StaticData_TalentMapItem GetTalentMapById(int id)
    {
        for (int i = 0; i < talentMapList.Length; i++)
        {
            if (talentMapList[i].talentMapId == id)
            {
                return talentMapList[i];
            }
        }
        // Returns null when no node has the id, so callers must check the result.
        return null;
    }
}
