/*
 * Checks how RuntimeDataManager's data sections persist. Values changed through the runtime
 * objects must come back after Play.Restart, and uploads are written as JSON files under
 * BmobCloud.folder or AndroidPlatformPay.cloudFolder, where Cloud and the last test read them
 * back. Other tests check that empty files or empty version fields are replaced by defaults and
 * rewritten with the current version, and that soul is not stored as its plain bytes. The order of
 * folder switches and frame runs matters, because each upload goes to whatever folder is set when
 * it runs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    static MiGuSaveData_Upload Cloud()
    {
        // Reads folder/SaveData/<unique id>.json and returns null when no upload has been written
        // yet.
        string row = Path.Combine(BmobCloud.folder, "SaveData", Config.GetUniqueID() + ".json");
        return File.Exists(row) ? JsonUtility.FromJson<MiGuSaveData_Upload>(File.ReadAllText(row)) : null;
    }

    [Fact]
    public void SavesWrittenThroughTheRuntimeObjectsComeBackAfterARestartAndReachTheCloudCopy()
    {
        Play.Title();
        BmobCloud.folder = Path.Combine(Application.persistentDataPath, "old"); // what earlier runs left pending
        RuntimeDataManager.UpdateUserData(false);
        // Three frames let that flush finish into the old folder before the folder is switched, so
        // only the changes below reach the new one.
        Engine.Run(3);
        BmobCloud.folder = Path.Combine(Application.persistentDataPath, "cloud");
        int equipId = -1;
        // Picks the last locked equipment in the dictionary; the value true marks a locked one.
        foreach (var kv in RuntimeDataManager.equipData.equipLockDic) if (kv.Value) equipId = kv.Key;
        RuntimeDataManager.worldData.SetCurSoul(321);
        RuntimeDataManager.equipData.UnlockEquip(equipId);
        RuntimeDataManager.resouceItemData.AddResource(1970101, 4);
        RuntimeDataManager.talentData.Talent_LevelUp(101);
        RuntimeDataManager.petData.UnlockPet(1004);
        RuntimeDataManager.arenaTowerData.SubTicket();
        RuntimeDataManager.passiveData.UnlockPassive(3063001);
        RuntimeDataManager.dailyMissionData.DeleteDaiyMission(1041001);
        RuntimeDataManager.dailyRewardData.FinishDailyReward();
        // Captured now so the values after restart can be compared with what was saved.
        string missions = RuntimeDataManager.dailyMissionData.GetSaveDataText();
        int tickets = RuntimeDataManager.arenaTowerData.curTicket;
        Engine.Run(3);
        MiGuSaveData_Upload cloud = Cloud();
        Assert.Contains(equipId.ToString(), cloud.saveData_equip);
        // The soul change alone leaves the world section of this upload empty.
        Assert.Empty(cloud.saveData_world);

        RuntimeDataManager.worldData.AddPurchasedItem("101100");
        Engine.Run(3);
        cloud = Cloud();
        // Recording a purchase is what puts the world section into the upload.
        Assert.NotEmpty(cloud.saveData_world);
        Assert.NotNull(cloud.saveData_equip);
        // The pet, unchanged since the earlier upload, comes back empty in this one.
        Assert.Empty(cloud.saveData_pet);
        // Cleared before restart so the reload reads only local files.
        BmobCloud.folder = null;

        Play.Restart();
        Assert.Empty(Engine.exceptions);
        Assert.Equal(321, RuntimeDataManager.worldData.curMainPlayerSoul);
        Assert.False(RuntimeDataManager.equipData.GetEquipLocked(equipId));
        Assert.Equal(4, RuntimeDataManager.resouceItemData.GetResourceCount(1970101));
        Assert.Equal(1, RuntimeDataManager.talentData.GetTalentLv(101));
        Assert.False(RuntimeDataManager.petData.petLockDic[1004]);
        Assert.Equal(tickets, RuntimeDataManager.arenaTowerData.curTicket);
        Assert.Contains("101100", RuntimeDataManager.worldData.purchasedIdList);
        Assert.False(RuntimeDataManager.passiveData.GetPassiveLocked(3063001));
        Assert.Equal(missions, RuntimeDataManager.dailyMissionData.GetSaveDataText());
        Assert.Equal(1, RuntimeDataManager.dailyRewardData.finishedDailyRewardCount);
    }

    [Fact]
    public void AWishAndTalentCountUnlockAchievementsWithTheirAttributeBonus()
    {
        Play.Title();
        RuntimeData_Achievement ach = RuntimeDataManager.achievementData;
        int resets = 0;
        // Counts attribute resets so the test can check that each finished achievement triggers
        // one.
        ach.Event_OnAttrReset += () => resets++;
        RuntimeDataManager.worldData.AddWishPoolCount(3);
        Assert.True(ach.GetAchievementFinished(10003));
        // Three wishes finish achievement 10003, which brings the base attack bonus to 2.
        Assert.Equal(2f, ach.curAttrDic[EnumDefine.ENUM_CombatFieldAttrType.E_BaseATK]);
        RuntimeDataManager.talentData.Talent_LevelUp(101);
        // One talent level is not enough for 10004; the second level finishes both 10004 and
        // 10005.
        Assert.False(ach.GetAchievementFinished(10004));
        RuntimeDataManager.talentData.Talent_LevelUp(102);
        Assert.True(ach.GetAchievementFinished(10004) && ach.GetAchievementFinished(10005));
        Assert.Equal(3f, ach.curAttrDic[EnumDefine.ENUM_CombatFieldAttrType.E_BaseATK]);
        Assert.Equal(10f, ach.curAttrDic[EnumDefine.ENUM_CombatFieldAttrType.E_MaxHPValue]);
        // One reset for each of the three achievements finished.
        Assert.Equal(3, resets);
        Assert.Empty(Engine.exceptions);

        ach.GetAchievementReward(10003);
        Play.Restart();
        Assert.True(RuntimeDataManager.achievementData.GetAchievementItem(10003).isGetReward);
        // The claimed reward and the attribute totals both survive the restart.
        Assert.Equal(3f, RuntimeDataManager.achievementData.curAttrDic[EnumDefine.ENUM_CombatFieldAttrType.E_BaseATK]);
    }

    [Fact]
    public void EmptyFilesAndEmptyVersionFieldsGiveDefaultsAndARewriteAndSoulIsHeldXored()
    {
        // Only the tables are loaded, so each data object below reads its file directly.
        Play.Tables();
        string dir = Config.RuntimeData_PersistentPath;
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "achievementData.bytes", "");
        // One file is completely empty; the other holds only blank version and device fields.
        File.WriteAllText(dir + "resourceData.bytes", "{\"apkVersion\":\"\",\"deviceUniCode\":\"\"}");
        // The version is set before loading so the rewritten files can be checked for it.
        Config.curAPKVer = "1_0_0";
        var ach = new RuntimeData_Achievement();
        ach.InitRuntimeData_Achievement();
        // An empty file gives one default item for each achievement in the static table.
        Assert.Equal(StaticDataManager.achievementLib.achievementList.Length, ach.achievementItemList.Count);
        Assert.Contains("1_0_0", File.ReadAllText(dir + "achievementData.bytes"));
        var res = new RuntimeData_ResourceItem();
        res.InitRuntimeData_ResourceItem();
        Assert.Equal(0, res.GetResourceCount(1970101));
        Assert.Contains("1_0_0", File.ReadAllText(dir + "resourceData.bytes"));

        var world = new RuntimeData_WorldData();
        world.InitRuntimeData_SaveData();
        world.SetCurSoul(77);
        // The stored bytes differ from the plain BitConverter bytes of 77, yet a fresh instance
        // reading the file gets 77 back.
        Assert.NotEqual(System.BitConverter.GetBytes(77), world.curMainPlayerSoul_bytes);
        var again = new RuntimeData_WorldData();
        again.InitRuntimeData_SaveData();
        Assert.Equal(77, again.curMainPlayerSoul);
    }

    [Fact]
    public void OnMiGuEveryFlaggedSectionGoesToTheBridgesCloudCopy()
    {
        Play.Title();
        // On this platform, UpdateUserData(true) writes every flagged section into the file under
        // AndroidPlatformPay.cloudFolder.
        HotUpdate.instance.platformIdx = Config.PLATFORM_MIGU;
        AndroidPlatformPay.cloudFolder = Path.Combine(Application.persistentDataPath, "migu");
        try
        {
            RuntimeDataManager.UpdateUserData(true);
            Engine.Run(4);
            var cloud = JsonUtility.FromJson<MiGuSaveData_Upload>(File.ReadAllText(Path.Combine(AndroidPlatformPay.cloudFolder, Config.GetUniqueID() + ".json")));
            // Each uploaded section matches the current save text of its data object exactly.
            Assert.Equal(RuntimeDataManager.achievementData.GetSaveDataText(), cloud.saveData_achievement);
            Assert.Equal(RuntimeDataManager.petData.GetSaveDataText(), cloud.saveData_pet);
            Assert.Equal(RuntimeDataManager.worldData.GetSaveDataString(), cloud.saveData_world);
        }
        finally { AndroidPlatformPay.cloudFolder = null; }
    }
}
