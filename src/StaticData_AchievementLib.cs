/*
 * Reads the achievement table, a tab-separated text file under the persistent path, into
 * StaticData_AchievementItem objects. InitGameData fills achievementList with every row and
 * type_other_achievementList with the E_OtherAchieveFinish rows only. Runtime code finds entries
 * by walking achievementList or calling GetAchievementById.
 */
using System.Collections.Generic;
using System.IO;

public class StaticData_AchievementLib : GameData
{
    public StaticData_AchievementItem[] achievementList;
    public StaticData_AchievementItem[] type_other_achievementList;

    public StaticData_AchievementLib()
    {
        dataName = "StaticData_AchievementLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_AchievementItem> tempList = new List<StaticData_AchievementItem>();
        List<StaticData_AchievementItem> tempList_other = new List<StaticData_AchievementItem>();

        byte[] tempBytes = File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/AchievementLib.bytes");
        string tempStr = DataUtils.GetString(tempBytes);
        string[] lineStrList = tempStr.TrimEnd('\n').Split('\n');
        // Rows are split on '\n' only, so a '\r' from CRLF files stays on the last column. A
        // trailing newline is trimmed first, so it leaves no empty final row.
        for (int i = 2; i < lineStrList.Length; i++)
        {

            // The loop starts at index 2, so the first two rows are never read as achievements.
            // Every row needs at least nine tab-separated columns, or indexing up to column 8
            // throws.
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_AchievementItem tempItem = new StaticData_AchievementItem();
            tempItem.achievementId = Fun.GetInt(itemStrList[0]);
            tempItem._achievementName = itemStrList[1];
            tempItem._achievementDes = itemStrList[2];
            tempItem.achievementType = (EnumDefine.ENUM_AchievementType)Fun.GetInt(itemStrList[3]);
            tempItem.achievementIcon = itemStrList[4];
            tempItem.achievementRewardType = itemStrList[5];
            tempItem.achievementRewardValue = itemStrList[6];
            tempItem.param1 = itemStrList[7];
            // Column 7 is kept twice: raw in param1, which callers read with Fun.GetInt, and split
            // into param1List.
            tempItem.param1List = DataUtils.SplitStringToStringList(itemStrList[7]);
            tempItem.param2 = itemStrList[8];
            tempList.Add(tempItem);
            // The same item object goes into both arrays, so the subset shares instances with
            // achievementList.
            if (tempItem.achievementType == EnumDefine.ENUM_AchievementType.E_OtherAchieveFinish) {
                tempList_other.Add(tempItem);
            }

        }
        this.achievementList = tempList.ToArray();
        this.type_other_achievementList = tempList_other.ToArray();

    }

    /// <summary>
    /// Linear search returning the first match, or null when no row has the id.
    /// </summary>
    public StaticData_AchievementItem GetAchievementById(int id) {
        for (int i = 0; i < achievementList.Length; i++) {
            if (achievementList[i].achievementId == id) {
                return achievementList[i];
            }
        }
        return null;
    }
}

/// <summary>
/// The underscore fields hold language keys; the matching properties look them up in languageLib on
/// every read.
/// </summary>
public class StaticData_AchievementItem
{
    public int achievementId;
    public string _achievementName;
    public string achievementName
    {
        get
        {
            return StaticDataManager.languageLib.GetLanaguage(_achievementName);
        }
    }
    public string _achievementDes;
    public string achievementDes
    {
        get
        {
            return StaticDataManager.languageLib.GetLanaguage(_achievementDes);
        }
    }
    public EnumDefine.ENUM_AchievementType achievementType;
    public string achievementIcon;
    public string achievementRewardType;
    public string achievementRewardValue;
    public string param1;
    public string param2;

    public string[] param1List;
}
