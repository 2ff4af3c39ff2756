/*
 * Tracks the player's level for each talent in a dictionary keyed by talent id and mirrors it to
 * talentData.bytes as JSON. InitRuntimeData_Talent reads the file and passes its text to
 * ResetDataByText, which rebuilds the dictionary from the static talent map and fills in saved
 * levels. Talent_LevelUp raises one level, saves, raises Event_OnLevelUp, and then advances talent
 * achievements and daily missions. Every save goes through GetSaveDataText and then
 * SaveDataByText, which stamp the device id and APK version and rewrite the whole file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// JSON shape of talentData.bytes: each Vec2 pairs a talent id (x) with its level (y), and only
/// talents above level 0 are written.
/// </summary>
[System.Serializable]
public class RuntimeData_Talent_SaveData
{
    public string apkVersion = string.Empty;
    public string deviceUniCode = string.Empty;
    public List<Vec2> talentList = new List<Vec2>();
}

public class RuntimeData_Talent  {


    /// <summary>
    /// Subscribers receive the talent id and its new level, after that level has already been
    /// saved.
    /// </summary>
    public delegate void Delegate_RuntimeDataTalent_OnLevelUp(int id, int level);
    public Delegate_RuntimeDataTalent_OnLevelUp Event_OnLevelUp;

    /// <summary>
    /// Holds one entry for every talent in StaticDataManager.talentMapLib once ResetDataByText has
    /// run; ids not in the map never get an entry.
    /// </summary>
    public Dictionary<int, int> talentDic = new Dictionary<int, int>();

    public RuntimeData_Talent() {
    }

    public void InitRuntimeData_Talent()
    {
        string saveDataText = string.Empty;
        RuntimeData_Talent_SaveData saveData = null;

        // With no file the text stays empty and ResetDataByText handles the load; the file name
        // must match the one used by SaveDataByText.
        if (File.Exists(Config.RuntimeData_PersistentPath + "talentData.bytes"))
        {
            byte[] dataBytes = File.ReadAllBytes(Config.RuntimeData_PersistentPath + "talentData.bytes");
            saveDataText = DataUtils.GetString(dataBytes);
        }
        ResetDataByText(saveDataText);
    }

    public void ResetDataByText(string saveDataText)
    {
        // The dictionary is cleared before it is filled, so calling this again with other text
        // replaces every level rather than merging with the old ones.
        RuntimeData_Talent_SaveData saveData = JsonUtility.FromJson(saveDataText, typeof(RuntimeData_Talent_SaveData)) as RuntimeData_Talent_SaveData;
        talentDic.Clear();

        int lastApkVersion = saveData == null ? 0 : Fun.GetInt(saveData.apkVersion);
        int curApkVersion = Fun.GetInt(Config.curAPKVer);

        // The static map, not the save, decides which talents exist: a saved id missing from the
        // map is dropped, and a map id missing from the save starts at 0.
        for (int i = 0; i < StaticDataManager.talentMapLib.talentMapList.Length; i++) {
            int talentId = StaticDataManager.talentMapLib.talentMapList[i].talentMapId;
            int level = 0;
            if (saveData != null) {
                for (int j = 0; j < saveData.talentList.Count; j++) {
                    if (talentId == saveData.talentList[j].x) {
                        level = saveData.talentList[j].y;
                        break;
                    }
                }
            }

            // Dictionary.Add throws on a repeated key, so every talentMapId in the map must be
            // unique.
            talentDic.Add(talentId, level);
        }

        // A null parse, or a save without its version or device stamp, is written back at once so
        // the file on disk always carries both stamps.
        if (saveData == null || string.IsNullOrEmpty(saveData.apkVersion) || string.IsNullOrEmpty(saveData.deviceUniCode)) {
            SaveData();
        }
    }

    public int GetTalentLv(int talentId){
        if (talentDic.ContainsKey(talentId)) {
            return talentDic[talentId];
        }
        return 0;
    }

    /// <summary>
    /// Ids that are not in talentDic are ignored: nothing is saved, no event is raised and no
    /// achievement or mission changes.
    /// </summary>
    public void Talent_LevelUp(int talentId) {
        if (talentDic.ContainsKey(talentId)) {
            talentDic[talentId] = talentDic[talentId] + 1;
            SaveData();
            if (Event_OnLevelUp != null) {
                Event_OnLevelUp(talentId, talentDic[talentId]);
            }

            // The total is the sum of all levels, not the count of unlocked talents: levels {1:2,
            // 2:3} give 5, which unlocks any unfinished E_TalentCount achievement whose param1 is
            // 5 or less.
            int count = 0;
            foreach (KeyValuePair<int, int> item in talentDic) {
                count += item.Value;
            }

            for (int ii = 0; ii < StaticDataManager.achievementLib.achievementList.Length; ii++) {
                if (StaticDataManager.achievementLib.achievementList[ii].achievementType == EnumDefine.ENUM_AchievementType.E_TalentCount &&
                    !RuntimeDataManager.achievementData.GetAchievementFinished(StaticDataManager.achievementLib.achievementList[ii].achievementId)) {

                    int p1 = Fun.GetInt(StaticDataManager.achievementLib.achievementList[ii].param1);

                    if (count >= p1) {
                        RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[ii].achievementId, true);
                    }
                }

                // E_UnlockTalentId achievements unlock when this talent's id equals param1, on any
                // level-up of that talent.
                if (StaticDataManager.achievementLib.achievementList[ii].achievementType == EnumDefine.ENUM_AchievementType.E_UnlockTalentId &&
                    !RuntimeDataManager.achievementData.GetAchievementFinished(StaticDataManager.achievementLib.achievementList[ii].achievementId)) {

                    int p1 = Fun.GetInt(StaticDataManager.achievementLib.achievementList[ii].param1);
                    if (talentId == p1) {
                        RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[ii].achievementId, true);
                    }
                }
            }

            // Null slots in the mission list are skipped, and every unfinished E_UpgradeTalent
            // mission advances by exactly 1 per level-up.
            for (int idx = 0; idx < RuntimeDataManager.dailyMissionData.dailyMissionList.Length; idx++) {
                if (RuntimeDataManager.dailyMissionData.dailyMissionList[idx] == null) {
                    continue;
                }
                if (!RuntimeDataManager.dailyMissionData.dailyMissionList[idx].isFinished) {
                    StaticData_DailyMissionItem itemStatic = RuntimeDataManager.dailyMissionData.dailyMissionList[idx].GetDailyMissionData();
                    if (itemStatic.dailyMissionType == EnumDefine.ENUM_DailyMissionType.E_UpgradeTalent) {
                        RuntimeDataManager.dailyMissionData.dailyMissionList[idx].AddCount(1);
                    }
                }
            }
        }
    }

    public void SaveData() {
        string str = GetSaveDataText();
        SaveDataByText(str);
    }

    /// <summary>
    /// Each call builds a new snapshot, so zero-level talents are left out; they still load as 0
    /// because ResetDataByText defaults every mapped talent.
    /// </summary>
    public string GetSaveDataText() {
        RuntimeData_Talent_SaveData saveData = new RuntimeData_Talent_SaveData();
        saveData.deviceUniCode = SystemInfo.deviceUniqueIdentifier;
        saveData.apkVersion = Config.curAPKVer;
        foreach (KeyValuePair<int, int> item in talentDic) {
            if (item.Value > 0) {
                saveData.talentList.Add(new Vec2(item.Key, item.Value));
            }
        }

        return JsonUtility.ToJson(saveData);
    }

    public void SaveDataByText(string saveDataText){
        // The folder is created first so the write succeeds on a fresh install.
        if (!Directory.Exists(Config.RuntimeData_PersistentPath)) {
            Directory.CreateDirectory(Config.RuntimeData_PersistentPath);
        }
        DataUtils.SaveStringToPath(saveDataText, Config.RuntimeData_PersistentPath + "talentData.bytes");
    }

}
