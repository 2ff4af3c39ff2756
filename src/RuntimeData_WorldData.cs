/*
 * Holds player-wide progress: the soul amount, kept in encoded bytes through MemHelper, plus
 * difficulty, finish counts, per-role kill records, purchases, hair, wish pool and account
 * binding. InitRuntimeData_SaveData reads worldData.bytes and ResetData copies the parsed
 * RuntimeData_WorldData_SaveData into fields, using defaults when the parse gives null. Nearly
 * every setter changes a field and then calls SaveRuntimeData, which rebuilds the whole JSON
 * through GetSaveDataString and rewrites the file. Some setters also unlock achievements, advance
 * daily missions or call RuntimeDataManager.UpdateUserData after saving. The same class backs a
 * second copy held in ServerRuntimeDataManager.
 */
using UnityEngine;
using System.Collections.Generic;
using cn.sharesdk.unity3d;
using System.IO;

/// <summary>
/// One role's record: kills and deaths accumulate across runs, exp grows only once normal levels
/// are finished, and roleLevel is worked out from exp and the role's levelCount table.
/// </summary>
[System.Serializable]
public class RuntimeData_WorldData_KDData
{
    public int roleId;
    public int killCount;
    public int bekilledCount;
    public int exp;
    public int roleLevel;
}

/// <summary>
/// JSON shape of worldData.bytes; ResetData copies each field out of it, and GetSaveDataString
/// fills a fresh instance on every save.
/// </summary>
[System.Serializable]
public class RuntimeData_WorldData_SaveData {
    public string apkVersion = string.Empty;
    public string deviceUniCode = string.Empty;

    public int curSoul = 0;

    public bool isFinishNormalLevels = false;

    public int finishCount_Normal = 0;
    public int finishCount_Hard = 0;

    public EnumDefine.ENUM_Difficuty curDifficuty = EnumDefine.ENUM_Difficuty.E_Normal;
    public List<RuntimeData_WorldData_KDData> kdData = new List<RuntimeData_WorldData_KDData>();

    public bool isCheckedTestPlay = false;
    public List<string> purchasedList = new List<string>();
    public List<string> testplayrewardList = new List<string>();


    public string lastServerTimeStr = string.Empty;

    public List<Vec2> dontShowDataList = new List<Vec2>();


    public bool isHairUnlocked = false;

    public int curHairId = -1;
    public bool isStaticHair = false;
    public float hairColor_r = 0;
    public float hairColor_g = 0;
    public float hairColor_b = 0;

    public int wishPoolCount = 0;


    public bool isBuy100Soul = false;


    public PlatformType userType;
    public string uId;
    public string userName;

    public bool isDelMachineID;

    public bool isShared;
}

public class RuntimeData_WorldData {
    public bool isCheckedTestPlay = false;

    /// <summary>
    /// Soul amount in encoded form; read it through curMainPlayerSoul and change it only through
    /// SetCurSoul, which adjusts these bytes by a difference.
    /// </summary>
    public byte[] curMainPlayerSoul_bytes;

    public bool isFinishNormalLevels = false;

    public int finishCount_Normal = 0;
    public int finishCount_Hard = 0;

    public EnumDefine.ENUM_Difficuty curDifficuty = EnumDefine.ENUM_Difficuty.E_Normal;
    public List<RuntimeData_WorldData_KDData> kdData = new List<RuntimeData_WorldData_KDData>();

    public List<string> purchasedIdList = new List<string>();
    public List<string> testplayRewardList = new List<string>();

    public List<Vec2> dontShowDataList = new List<Vec2>();

    public int curMainPlayerSoul {
        get {
            return MemHelper.GetInt(curMainPlayerSoul_bytes, AttributeItem._byteXor);
        }
    }

    public void InitRuntimeData_SaveData()
    {
        // The bytes must exist before ResetData runs, because SetCurSoul reads curMainPlayerSoul
        // to work out its delta.
        curMainPlayerSoul_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);

        string saveDataText = string.Empty;

        // With no file the empty text goes to ResetData; the file name must match the one
        // SaveRuntimeDataByString writes.
        if (File.Exists(Config.RuntimeData_PersistentPath + "worldData.bytes"))
        {
            byte[] dataBytes = File.ReadAllBytes(Config.RuntimeData_PersistentPath + "worldData.bytes");
            saveDataText = DataUtils.GetString(dataBytes);
        }

        ResetData(saveDataText);
    }

    public void ResetData(string dataText)
    {
        // Every field below falls back to a default when the parse gives null, so that case loads
        // as a new player.
        RuntimeData_WorldData_SaveData saveData = JsonUtility.FromJson(dataText, typeof(RuntimeData_WorldData_SaveData)) as RuntimeData_WorldData_SaveData;

        this.isCheckedTestPlay = saveData == null ? false : saveData.isCheckedTestPlay;

        // isSaveData is false so loading does not write the file while the other fields still hold
        // old values.
        SetCurSoul(saveData == null ? 0: saveData.curSoul, false);
        this.isFinishNormalLevels = saveData == null ? false : saveData.isFinishNormalLevels;


        this.finishCount_Normal = saveData == null ? 0: saveData.finishCount_Normal;
        this.finishCount_Hard = saveData == null ? 0: saveData.finishCount_Hard;

        this.curDifficuty = saveData == null ? EnumDefine.ENUM_Difficuty.E_Normal : saveData.curDifficuty;

        // Records are rebuilt only for roles flagged isShowInLib or isShowInLib_Hard; saved
        // records for other roles are dropped on load.
        this.kdData.Clear();
        for (int i = 0; i < StaticDataManager.roleLib.roleList.Length; i++)
        {
            if (StaticDataManager.roleLib.roleList[i].isShowInLib || StaticDataManager.roleLib.roleList[i].isShowInLib_Hard)
            {
                StaticData_RoleItem staticData = StaticDataManager.roleLib.roleList[i];
                RuntimeData_WorldData_KDData newItem = new RuntimeData_WorldData_KDData();
                newItem.roleId = staticData.roleId;
                if (saveData != null)
                {
                    // The search has no break, so if the save holds two records for one role, the
                    // later one wins.
                    for (int j = 0; j < saveData.kdData.Count; j++)
                    {
                        if (saveData.kdData[j].roleId == staticData.roleId)
                        {
                            newItem.killCount = saveData.kdData[j].killCount;
                            newItem.bekilledCount = saveData.kdData[j].bekilledCount;
                            newItem.exp = saveData.kdData[j].exp;

                            // Each levelCount entry is the exp needed for that step, taken off in
                            // turn: with {10, 20}, exp 25 gives level 1 (15 left, below 20), and
                            // exp 30 passes both steps and gives 2, the table length.
                            int exp = newItem.exp;
                            int level = staticData.levelCount.Length;
                            for (int k = 0; k < staticData.levelCount.Length; k++) {
                                if (exp < staticData.levelCount[k]) {
                                    level = k;
                                    break;
                                } else {
                                    exp -= staticData.levelCount[k];
                                }
                            }
                            newItem.roleLevel = level;
                        }
                    }
                }
                this.kdData.Add(newItem);

            }

        }

        this.purchasedIdList.Clear();

        if (saveData != null) {
            for (int i = 0; i < saveData.purchasedList.Count; i++) {
                this.purchasedIdList.Add(saveData.purchasedList[i]);
            }
        }

        this.testplayRewardList.Clear();
        if (saveData != null)
        {
            for (int i = 0; i < saveData.testplayrewardList.Count; i++)
            {
                this.testplayRewardList.Add(saveData.testplayrewardList[i]);
            }
        }

        // Each entry is copied into a new Vec2, so this list holds its own items.
        this.dontShowDataList.Clear();
        if (saveData != null) {
            for (int i = 0; i < saveData.dontShowDataList.Count; i++) {
                this.dontShowDataList.Add(new Vec2(saveData.dontShowDataList[i].x, saveData.dontShowDataList[i].y));
            }
        }

        // With no save the server time string defaults to "0", not to an empty string.
        this.lastTimeServerTime = saveData == null ? "0" : saveData.lastServerTimeStr;

        this.isHairUnlocked = saveData == null ? false : saveData.isHairUnlocked;
        this.isStaticHair = saveData == null ? false : saveData.isStaticHair;
        this.currentHair = saveData == null ? -1 : saveData.curHairId;
        this.hairColor_r = saveData == null ? 0 : saveData.hairColor_r;
        this.hairColor_g = saveData == null ? 0 : saveData.hairColor_g;
        this.hairColor_b = saveData == null ? 0 : saveData.hairColor_b;

        this.wishPoolCount = saveData == null ? 0 : saveData.wishPoolCount;


        this.isBuy100Soul = saveData == null ? false : saveData.isBuy100Soul;


        // Without a save, account binding stays empty, so isSetBundleID is false.
        this.userType = saveData == null ? PlatformType.Unknown : saveData.userType;
        this.userName = saveData == null ? string.Empty : saveData.userName;
        this.uId = saveData == null ? string.Empty : saveData.uId;

        this.isDelMachineID = saveData == null ? false : saveData.isDelMachineID;
        this.isShared = saveData == null ? false : saveData.isShared;

        // Fresh or incomplete local saves are rewritten so they carry the version and device stamps; a server copy writes nothing.
        if (this == RuntimeDataManager.worldData && (saveData == null || string.IsNullOrEmpty(saveData.apkVersion) || string.IsNullOrEmpty(saveData.deviceUniCode)))
        {
            this.SaveRuntimeData();
        }

    }

    /// <summary>
    /// MemHelper.Add receives the difference between the new and current amounts: current 50 and
    /// value 80 add 30. Pass isSaveData as false to change the amount without writing the file.
    /// </summary>
    public void SetCurSoul(int value, bool isSaveData = true) {
        MemHelper.Add(ref this.curMainPlayerSoul_bytes, value - this.curMainPlayerSoul, AttributeItem._byteXor);
        if (isSaveData) {
            SaveRuntimeData();
        }
    }

    /// <summary>
    /// The flag and counters change only in memory; they reach the file on the next save, or at
    /// once when the platform branch below changes difficulty.
    /// </summary>
    public void SetIsFinished() {
        // Only a normal run counts. Onelife finishes are counted together with Hard.
        if (RuntimeDataManager.combatFieldData.combatFieldType == EnumDefine.ENUM_CombatFieldType.E_Normal) {
            bool firstTime = false;
            if (!isFinishNormalLevels) {
                firstTime = true;
            }
            this.isFinishNormalLevels = true;
            switch (this.curDifficuty)
            {
                case EnumDefine.ENUM_Difficuty.E_Normal:
                    this.finishCount_Normal++;
                    break;
                case EnumDefine.ENUM_Difficuty.E_Hard:
                case EnumDefine.ENUM_Difficuty.E_Onelife:
                    this.finishCount_Hard++;
                    break;
            }

            // On this platform, finishing moves the player to Hard, and ChangeDifficultyType saves
            // everything.
            if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU) {
                ChangeDifficultyType(EnumDefine.ENUM_Difficuty.E_Hard);
            }
        }
    }

    /// <summary>
    /// Merges one run's records into kdData by roleId. Nothing here saves; the merged totals reach
    /// the file on the next SaveRuntimeData.
    /// </summary>
    public void UpdateKDData(List<RuntimeData_WorldData_KDData> kdList)
    {
        for (int i = 0; i < kdList.Count; i++)
        {
            RuntimeData_WorldData_KDData item = kdList[i];
            RuntimeData_WorldData_KDData itemSave = null;
            for (int j = 0; j < kdData.Count; j++)
            {
                if (kdData[j].roleId == item.roleId)
                {
                    itemSave = kdData[j];
                    itemSave.killCount += item.killCount;
                    itemSave.bekilledCount += item.bekilledCount;
                    // Kills count as exp only once normal levels are finished; earlier kills still
                    // add to killCount.
                    if (isFinishNormalLevels) {
                        itemSave.exp += item.killCount;
                    }
                    break;
                }
            }
            // A role with no record yet, even one hidden from the library, gets a new one appended
            // here.
            if (itemSave == null)
            {
                itemSave = new RuntimeData_WorldData_KDData();
                itemSave.roleId = item.roleId;
                itemSave.killCount = item.killCount;
                itemSave.bekilledCount = item.bekilledCount;
                if (isFinishNormalLevels) {
                    itemSave.exp = item.killCount;
                }
                kdData.Add(itemSave);
            }

            // The level comes from the merged exp, using the same step walk as ResetData, but it
            // is written to the incoming item, not to the stored record.
            StaticData_RoleItem staticData = StaticDataManager.roleLib.GetRoleItemById(itemSave.roleId);
            int itemKillCount = itemSave.killCount;
            int level = staticData.levelCount.Length;
            int exp = itemSave.exp;
            for (int j = 0; j < staticData.levelCount.Length; j++)
            {
                if (exp < staticData.levelCount[j])
                {
                    level = j;
                    break;
                }
                else
                {
                    exp -= staticData.levelCount[j];
                }
            }
            item.roleLevel = level;
        }
    }

    /// <summary>
    /// Returns the first record with this role id, or null when the role has none.
    /// </summary>
    public RuntimeData_WorldData_KDData GetKDDataByRoleId(int rId)
    {
        for (int i = 0; i < kdData.Count; i++)
        {
            if (kdData[i].roleId == rId)
            {
                return kdData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The answer depends only on whether the PlayerPrefs key exists, which SetDontShowPromotionId
    /// creates.
    /// </summary>
    public bool IsShowForPromotionId(int id) {
        bool show = false;
        if (!PlayerPrefs.HasKey("DONTSHOWPROMOTION"))
        {
            show = true;
        }
        return show;
    }

    /// <summary>
    /// The same key is set to 1 whatever id and isShow are, so after one call IsShowForPromotionId
    /// returns false for every id; nothing goes to worldData.bytes.
    /// </summary>
    public void SetDontShowPromotionId(int id, bool isShow)
    {
        PlayerPrefs.SetInt("DONTSHOWPROMOTION", 1);
    }

    /// <summary>
    /// Duplicates are not checked; the id is appended, saved locally and then passed on through
    /// UpdateUserData(false, true).
    /// </summary>
    public void AddPurchasedItem(string item) {
        this.purchasedIdList.Add(item);
        SaveRuntimeData();
        RuntimeDataManager.UpdateUserData(false, true);
    }

    public void AddTestPlayReward(string item)
    {
        this.testplayRewardList.Add(item);
        SaveRuntimeData();
        RuntimeDataManager.UpdateUserData(false, true);
    }

    /// <summary>
    /// Empties the reward list, saves it and then calls UpdateUserData like the add methods.
    /// </summary>
    public void CleanTestPlayReward()
    {
        this.testplayRewardList.Clear();
        SaveRuntimeData();
        RuntimeDataManager.UpdateUserData(false, true);
    }

    public void SetIsCheckedTestPlay()
    {
        this.isCheckedTestPlay = true;
        SaveRuntimeData();
        RuntimeDataManager.UpdateUserData(false, true);
    }

    public string lastTimeServerTime = string.Empty;
    /// <summary>
    /// Only the local file is rewritten here; UpdateUserData is not called.
    /// </summary>
    public void SaveTimerServerTime(string timeStr) {
        this.lastTimeServerTime = timeStr;
        SaveRuntimeData();
    }

    #region difficulty

    /// <summary>
    /// Stores and saves the choice; SetIsFinished reads it to pick which finish counter to raise.
    /// </summary>
    public void ChangeDifficultyType(EnumDefine.ENUM_Difficuty t)
    {
        this.curDifficuty = t;
        SaveRuntimeData();
    }

    #endregion

    #region hair

    public bool isHairUnlocked = false;
    /// <summary>
    /// Sets the flag, unlocks every unfinished E_UnlockHairStyle achievement, and only then saves.
    /// </summary>
    public void UnlockHair() {
        isHairUnlocked = true;
        
        for (int i = 0; i < StaticDataManager.achievementLib.achievementList.Length; i++)
        {
            if (StaticDataManager.achievementLib.achievementList[i].achievementType == EnumDefine.ENUM_AchievementType.E_UnlockHairStyle)
            {
                if (!RuntimeDataManager.achievementData.GetAchievementFinished(StaticDataManager.achievementLib.achievementList[i].achievementId))
                {
                    RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[i].achievementId, true);
                }
            }
        }

        SaveRuntimeData();
    }

    public bool isStaticHair = false;
    public int currentHair = -1;
    public float hairColor_r = 0;
    public float hairColor_g = 0;
    public float hairColor_b = 0;
    /// <summary>
    /// The colour channels come in as ints and are stored in float fields; isStaticHair is left
    /// unchanged.
    /// </summary>
    public void ChangeHair(int hairId, int r, int g, int b) {
        currentHair = hairId;
        this.hairColor_r = r;
        this.hairColor_g = g;
        this.hairColor_b = b;
        SaveRuntimeData();
    }

    #endregion

    #region wish

    public int wishPoolCount = 0;
    /// <summary>
    /// Saves before checking goals: with 8 already stored, adding 3 gives 11 and unlocks any
    /// unfinished E_WishPool achievement whose param1 is 11 or less.
    /// </summary>
    public void AddWishPoolCount(int count) {
        wishPoolCount += count;
        SaveRuntimeData();

        for (int i = 0; i < StaticDataManager.achievementLib.achievementList.Length; i++) {
            if (StaticDataManager.achievementLib.achievementList[i].achievementType == EnumDefine.ENUM_AchievementType.E_WishPool) {
                if (!RuntimeDataManager.achievementData.GetAchievementFinished(StaticDataManager.achievementLib.achievementList[i].achievementId)) {
                    int targetCount = Fun.GetInt(StaticDataManager.achievementLib.achievementList[i].param1);
                    if (wishPoolCount >= targetCount) {
                        RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[i].achievementId, true);
                    }
                }
            }
        }

        // Daily missions advance by 1 per call, whatever count was added.
        for (int i = 0; i < RuntimeDataManager.dailyMissionData.dailyMissionList.Length; i++)
        {
            if (RuntimeDataManager.dailyMissionData.dailyMissionList[i] == null)
            {
                continue;
            }
            if (!RuntimeDataManager.dailyMissionData.dailyMissionList[i].isFinished)
            {
                StaticData_DailyMissionItem itemStatic = RuntimeDataManager.dailyMissionData.dailyMissionList[i].GetDailyMissionData();
                if (itemStatic.dailyMissionType == EnumDefine.ENUM_DailyMissionType.E_WishPool)
                {
                    RuntimeDataManager.dailyMissionData.dailyMissionList[i].AddCount(1);
                }
            }
        }
    }

    #endregion

    #region buy100Soul

    public bool isBuy100Soul = false;

    #endregion


    #region uId
    /// <summary>
    /// True once any uId has been stored, through either SetBundleID method or a loaded save.
    /// </summary>
    public bool isSetBundleID {
        get {
            return !string.IsNullOrEmpty(this.uId);
        }
    }

    /// <summary>
    /// Same as SetBundleID with the type fixed to PlatformType.GooglePlus.
    /// </summary>
    public void SetBundleID_GooglePlay(string id, string name)
    {
        this.userType = PlatformType.GooglePlus;
        this.uId = id;
        this.userName = name;
        SaveRuntimeData();
    }

    public PlatformType userType = PlatformType.Unknown;
    public string uId;
    public string userName;
    public void SetBundleID(PlatformType type, string id, string name) {
        this.userType = type;
        this.uId = id;
        this.userName = name;
        SaveRuntimeData();
    }

    #endregion


    #region delMachineId

    public bool isDelMachineID = false;
    public void SetIsDelMachineId(bool value) {
        isDelMachineID = value;
        SaveRuntimeData();
    }

    #endregion


    #region isShared

    public bool isShared = false;
    public void SetIsShared()
    {
        this.isShared = true;
        SaveRuntimeData();
    }

    #endregion

    #region save load

    /// <summary>
    /// Every setter uses this path, so each call serialises and rewrites the whole file, not just
    /// the changed field.
    /// </summary>
    public void SaveRuntimeData() {
        string str = GetSaveDataString();
        SaveRuntimeDataByString(str);
    }

    public void SaveRuntimeDataByString(string saveDataText){
        // The folder is created first so the write succeeds on a fresh install.
        if (!Directory.Exists(Config.RuntimeData_PersistentPath))
        {
            Directory.CreateDirectory(Config.RuntimeData_PersistentPath);
        }
        DataUtils.SaveStringToPath(saveDataText, Config.RuntimeData_PersistentPath + "worldData.bytes");
    }

    /// <summary>
    /// Each snapshot stamps the current device id and APK version, which ResetData checks to decide
    /// whether to rewrite a loaded file. The lists go in by reference but are serialised at once.
    /// </summary>
    public string GetSaveDataString() {
        return JsonUtility.ToJson(new RuntimeData_WorldData_SaveData() {
            isCheckedTestPlay = this.isCheckedTestPlay,
            deviceUniCode = SystemInfo.deviceUniqueIdentifier,
            apkVersion = Config.curAPKVer,
            curDifficuty = curDifficuty,
            curSoul = this.curMainPlayerSoul,
            isFinishNormalLevels = this.isFinishNormalLevels,
            kdData = this.kdData,
            purchasedList = this.purchasedIdList,
            testplayrewardList = this.testplayRewardList,
            lastServerTimeStr = this.lastTimeServerTime,
            dontShowDataList = this.dontShowDataList,
            isHairUnlocked = this.isHairUnlocked,
            curHairId = this.currentHair,
            isStaticHair = this.isStaticHair,
            hairColor_r = this.hairColor_r,
            hairColor_g = this.hairColor_g,
            hairColor_b = this.hairColor_b,
            wishPoolCount = this.wishPoolCount,
            isBuy100Soul = this.isBuy100Soul,
            finishCount_Normal = this.finishCount_Normal,
            finishCount_Hard = this.finishCount_Hard,
            userType = userType,
            uId = uId,
            isDelMachineID = isDelMachineID,
            userName = userName,
            isShared = isShared
        });
    }

    #endregion

}
