/*
 * Keeps each achievement's finished and reward-claimed flags, loaded from and saved to a JSON file
 * under the persistent path. Loading builds one item per static table row and copies the flags
 * from a saved entry with the same id. New table rows therefore start unfinished, and saved ids no
 * longer in the table drop out. Finishing an achievement saves, may show a hint, rebuilds the
 * summed Attr rewards, raises Event_OnAttrReset, and then checks achievements that depend on
 * others, which can chain further unlocks. Claiming a reward is a separate, later step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Shape of the file: GetSaveDataText fills in the device id and the current version, and
/// ResetDataByText checks both to decide whether to save again.
/// </summary>
[Serializable]
public class RuntimeData_Achievement_SaveData
{
    public string apkVersion = string.Empty;
    public string deviceUniCode = string.Empty;
    public List<RuntimeData_AchievementItem> achievementList = new List<RuntimeData_AchievementItem>();
}

/// <summary>
/// One item per achievement table row, saved to achievementData.bytes.
/// </summary>
public class RuntimeData_Achievement
{
    public delegate void Delegate_RuntimeDataAchievement_OnAttrReset();
    /// <summary>
    /// Raised only by UnlockAchievement, after curAttrDic is rebuilt; loading rebuilds the totals
    /// without raising it.
    /// </summary>
    public event Delegate_RuntimeDataAchievement_OnAttrReset Event_OnAttrReset;

    public List<RuntimeData_AchievementItem> achievementItemList = new List<RuntimeData_AchievementItem>();
    // E_KillRoleCount rows: param1 role ids, param2 the kill count.
    public List<StaticData_AchievementItem> unlockRoleCountAchievement = new List<StaticData_AchievementItem>();
    // Sum of the "Attr" rewards ("[E_BaseATK:5]…") of finished achievements.
    public Dictionary<EnumDefine.ENUM_CombatFieldAttrType, float> curAttrDic = new Dictionary<EnumDefine.ENUM_CombatFieldAttrType, float>();

    public void InitRuntimeData_Achievement()
    {
        string text = string.Empty;
        if (File.Exists(Config.RuntimeData_PersistentPath + "achievementData.bytes"))
        {
            text = DataUtils.GetString(File.ReadAllBytes(Config.RuntimeData_PersistentPath + "achievementData.bytes"));
        }
        ResetDataByText(text);
    }

    public void ResetDataByText(string saveDataText)
    {
        // If saveData is null, every item keeps both flags false.
        RuntimeData_Achievement_SaveData saveData = JsonUtility.FromJson(saveDataText, typeof(RuntimeData_Achievement_SaveData)) as RuntimeData_Achievement_SaveData;
        achievementItemList.Clear();
        unlockRoleCountAchievement.Clear();
        StaticData_AchievementItem[] list = StaticDataManager.achievementLib.achievementList;
        for (int i = 0; i < list.Length; i++)
        {
            RuntimeData_AchievementItem item = new RuntimeData_AchievementItem(list[i].achievementId);
            if (saveData != null)
            {
                // Matching is by id alone, so entry order in the file does not matter and a row
                // missing from the file stays unfinished.
                RuntimeData_AchievementItem saved = saveData.achievementList.Find(x => x.achievementId == item.achievementId);
                if (saved != null)
                {
                    item.isFinished = saved.isFinished;
                    item.isGetReward = saved.isGetReward;
                }
            }
            achievementItemList.Add(item);
            if (list[i].achievementType == EnumDefine.ENUM_AchievementType.E_KillRoleCount)
            {
                unlockRoleCountAchievement.Add(list[i]);
            }
        }
        ResetAttr();

        // A file that lacks a version or device id, or that did not parse, is written again at
        // once in the current format.
        if (saveData == null || string.IsNullOrEmpty(saveData.apkVersion) || string.IsNullOrEmpty(saveData.deviceUniCode))
        {
            SaveData();
        }
    }

    public RuntimeData_AchievementItem GetAchievementItem(int id)
    {
        return achievementItemList.Find(x => x.achievementId == id);
    }

    public bool GetAchievementFinished(int id)
    {
        RuntimeData_AchievementItem item = GetAchievementItem(id);
        return item != null && item.isFinished;
    }

    public void UnlockAchievement(int id, bool showHint)
    {
        RuntimeData_AchievementItem item = GetAchievementItem(id);
        // Unknown and already finished ids return here, which also ends the recursion further
        // down.
        if (item == null || item.isFinished)
        {
            return;
        }
        Debug.Log("[RuntimeData] Unlock achievement Id : " + id);
        item.isFinished = true;
        SaveData();

        if (showHint)
        {
            UIManager.instance.achievementPanel.ShowUI_AchievementHint(item);
        }

        ResetAttr();
        if (Event_OnAttrReset != null)
        {
            Event_OnAttrReset();
        }

        // E_OtherAchieveFinish: param1 lists achievement ids; param2 how many of them must be
        // finished (empty: all).
        StaticData_AchievementItem[] others = StaticDataManager.achievementLib.type_other_achievementList;
        // Every unlock rechecks each dependent achievement, so finishing one can finish others,
        // each through a nested UnlockAchievement that runs this scan again.
        for (int i = 0; i < others.Length; i++)
        {
            if (GetAchievementFinished(others[i].achievementId))
            {
                continue;
            }
            int count = 0;
            for (int j = 0; j < others[i].param1List.Length; j++)
            {
                if (GetAchievementFinished(Fun.GetInt(others[i].param1List[j])))
                {
                    count++;
                }
            }
            // Example: with 4 ids in param1List, param2 "2" needs any two finished, while a blank
            // param2 needs all 4.
            int need = others[i].param2.Trim().Length == 0 ? others[i].param1List.Length : Fun.GetInt(others[i].param2);
            if (count >= need)
            {
                UnlockAchievement(others[i].achievementId, showHint);
            }
        }
    }

    /// <summary>
    /// Claims a finished achievement's reward once: "Soul" adds soul, "Item" adds resources
    /// ("[id:n]…"), "EquipType" unlocks the equip type (its int); "Attr" already counts while
    /// finished.
    /// </summary>
    public void GetAchievementReward(int id)
    {
        RuntimeData_AchievementItem item = GetAchievementItem(id);
        if (item == null || !item.isFinished || item.isGetReward)
        {
            return;
        }
        // The claimed flag is set before any reward is given. Other reward types, Attr included,
        // only set this flag before the save.
        item.isGetReward = true;
        StaticData_AchievementItem data = item.GetAchievementData();
        switch (data.achievementRewardType)
        {
            case "Soul":
                // The delta goes to every client by RPC, and the world data stores the total
                // worked out beforehand, e.g. 100 soul and a reward of 20 save 120.
                int soulDelta = Fun.GetInt(data.achievementRewardValue);
                int finalCurSoul = CombatFieldInfo.instance.mainPlayer.soul + soulDelta;
                CombatFieldInfo.instance.mainPlayer.photonView.photonView.RPC("AdjustSoulNetwork", PhotonTargets.All, new object[] { soulDelta });
                RuntimeDataManager.worldData.SetCurSoul(finalCurSoul, true);
                break;
            case "Item":
                string[] rewardList = DataUtils.SplitStringToStringList(data.achievementRewardValue);
                List<Vec2> itemList = new List<Vec2>();
                for (int i = 0; i < rewardList.Length; i++)
                {
                    itemList.Add(Fun.GetVec2(rewardList[i]));
                }
                RuntimeDataManager.resouceItemData.AddResource(itemList);
                break;
            case "EquipType":
                RuntimeDataManager.equipData.UnlockEquipType((EnumDefine.ENUM_EquipType)Fun.GetInt(data.achievementRewardValue));
                break;
        }
        SaveData();
    }

    private void ResetAttr()
    {
        // Rebuilt from scratch on each call, e.g. two finished rows giving "[E_BaseATK:5]" and
        // "[E_BaseATK:3]" sum to 8 under E_BaseATK. A key that is not an attribute name makes
        // Enum.Parse throw.
        curAttrDic.Clear();
        for (int i = 0; i < achievementItemList.Count; i++)
        {
            StaticData_AchievementItem data = achievementItemList[i].GetAchievementData();
            if (!achievementItemList[i].isFinished || data == null || data.achievementRewardType != "Attr")
            {
                continue;
            }
            string[] values = DataUtils.SplitStringToStringList(data.achievementRewardValue);
            for (int j = 0; j < values.Length; j++)
            {
                string[] kv = values[j].Split(':');
                EnumDefine.ENUM_CombatFieldAttrType type = (EnumDefine.ENUM_CombatFieldAttrType)Enum.Parse(typeof(EnumDefine.ENUM_CombatFieldAttrType), kv[0].Trim());
                float value;
                // TryGetValue leaves value at 0 for a key not yet present, so the first entry
                // starts the sum.
                curAttrDic.TryGetValue(type, out value);
                curAttrDic[type] = value + Fun.GetFloat(kv[1]);
            }
        }
    }

    public void SaveData()
    {
        SaveDataByText(GetSaveDataText());
    }

    public string GetSaveDataText()
    {
        RuntimeData_Achievement_SaveData saveData = new RuntimeData_Achievement_SaveData();
        // Every save stamps this device's id and the current version.
        saveData.deviceUniCode = SystemInfo.deviceUniqueIdentifier;
        saveData.apkVersion = Config.curAPKVer;
        saveData.achievementList = achievementItemList;
        return JsonUtility.ToJson(saveData);
    }

    public void SaveDataByText(string saveDataText)
    {
        // Creates the folder on the first save so the write has somewhere to go.
        if (!Directory.Exists(Config.RuntimeData_PersistentPath))
        {
            Directory.CreateDirectory(Config.RuntimeData_PersistentPath);
        }
        DataUtils.SaveStringToPath(saveDataText, Config.RuntimeData_PersistentPath + "achievementData.bytes");
    }
}
