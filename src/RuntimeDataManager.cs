/*
 * Holds the game's runtime data sections as static fields and builds them in a fixed order at
 * start-up. It also uploads chosen sections to a cloud save that depends on the platform. An
 * upload first downloads the current cloud copy; a callback then merges the flagged sections into
 * it and writes it back, so sections that are not flagged keep the cloud's values. Flags build up
 * in one shared static array until a callback consumes them.
 */
using UnityEngine;

public static class RuntimeDataManager
{
    public static RuntimeData_WorldData worldData;
    public static RuntimeData_CombatField combatFieldData;
    public static RuntimeData_Achievement achievementData;
    public static RuntimeData_ArenaTower arenaTowerData;
    public static RuntimeData_Pet petData;
    public static RuntimeData_DailyMission dailyMissionData;
    public static RuntimeData_Equipments equipData;
    public static RuntimeData_ResourceItem resouceItemData;
    public static RuntimeData_Passive passiveData;
    public static RuntimeData_DailyReward dailyRewardData;
    public static RuntimeData_Talent talentData;
    public static RuntimeData_AttrPassive attrPassiveData;

    /// <summary>
    /// Needs every static table loaded. achievementData comes first, as other loaders may unlock
    /// achievements.
    /// </summary>
    public static void InitRuntimeData()
    {
        achievementData = new RuntimeData_Achievement();
        achievementData.InitRuntimeData_Achievement();

        worldData = new RuntimeData_WorldData();
        worldData.InitRuntimeData_SaveData();

        combatFieldData = new RuntimeData_CombatField();
        combatFieldData.InitRuntimeData_CombatField();

        talentData = new RuntimeData_Talent();
        talentData.InitRuntimeData_Talent();

        equipData = new RuntimeData_Equipments();
        equipData.InitRuntimeData_Equipments();

        resouceItemData = new RuntimeData_ResourceItem();
        resouceItemData.InitRuntimeData_ResourceItem();

        passiveData = new RuntimeData_Passive();
        passiveData.InitRuntimeData_Passive();

        petData = new RuntimeData_Pet();
        petData.InitRuntimeData_Pet();

        attrPassiveData = new RuntimeData_AttrPassive();
        attrPassiveData.InitRuntimeData_AttrPassive();

        dailyMissionData = new RuntimeData_DailyMission();
        dailyMissionData.InitRuntimeData_DailyMission();

        arenaTowerData = new RuntimeData_ArenaTower();
        arenaTowerData.InitRuntimeData_ArenaTower();

        // The daily reward data is a MonoBehaviour on its own GameObject that survives scene
        // loads. It is created only on the first call; later calls reuse it and only rerun its
        // init.
        if (dailyRewardData == null)
        {
            GameObject go = new GameObject("RuntimeData_DailyReward");
            Object.DontDestroyOnLoad(go);
            dailyRewardData = go.AddComponent<RuntimeData_DailyReward>();
        }
        dailyRewardData.InitRuntimeData_DailyReward();
    }

    // Sections flagged since the last upload: world, equip, resource, talent, passive, pet, other.
    static bool[] pendingSections = new bool[7];

    /// <summary>
    /// Hands the flagged sections (all with isAll) on to the player's cloud copy on this platform,
    /// keeping the copy's other sections; other is achievements and potions. Calls made before an
    /// answer arrives go up together with it.
    /// </summary>
    public static void UpdateUserData(bool isAll, bool world = false, bool equip = false, bool resource = false, bool talent = false, bool passive = false, bool pet = false, bool other = false)
    {
        bool[] flags = { world, equip, resource, talent, passive, pet, other };
        // Flags are OR-ed in, e.g. a call with equip and then one with pet, before any answer
        // comes back, leave indexes 1 and 5 set; isAll sets all seven.
        for (int i = 0; i < flags.Length; i++) pendingSections[i] |= isAll || flags[i];
        string id = Config.GetUniqueID();
        string platform = HotUpdate.instance.platformIdx;
        // id and platform are captured when the call is made. Every answer runs this callback: the
        // first one takes and resets the shared flags, and any later one finds none set and
        // returns without uploading.
        System.Action<string> merge = json =>
        {
            bool[] sections = pendingSections;
            if (System.Array.IndexOf(sections, true) < 0) return;
            pendingSections = new bool[7];
            // An empty or unreadable download starts from a fresh upload object, so only the
            // flagged sections get filled.
            MiGuSaveData_Upload data = string.IsNullOrEmpty(json) ? null : JsonUtility.FromJson<MiGuSaveData_Upload>(json);
            if (data == null) data = new MiGuSaveData_Upload();
            // The device id is always written, even when the downloaded copy carried another.
            data.deviceUniqueId = id;
            if (sections[0]) data.saveData_world = worldData.GetSaveDataString();
            if (sections[1]) data.saveData_equip = equipData.GetSaveDataText();
            if (sections[2]) data.saveData_resource = resouceItemData.GetSaveDataText();
            if (sections[3]) data.saveData_talent = talentData.GetSaveDataText();
            if (sections[4]) data.saveData_passive = passiveData.GetSaveDataText();
            if (sections[5]) data.saveData_pet = petData.GetSaveDataText();
            if (sections[6])
            {
                data.saveData_achievement = achievementData.GetSaveDataText();
                data.saveData_attrPassive = attrPassiveData.GetSaveDataText();
            }
            string upload = JsonUtility.ToJson(data);
            if (platform == Config.PLATFORM_MIGU) AndroidPlatformPay.requestUrlFromJava("UploadSaveData", upload, null);
            else if (platform == Config.PLATFORM_GOOGLEPLAY) PlayGamesSavedGames.Save("saveData", upload, null);
            else BmobCloud.Save("SaveData", id, upload, null);
        };
        // Sends the download request for the platform; merge runs when the answer arrives, and for
        // Bmob it receives only the json.
        if (platform == Config.PLATFORM_MIGU) AndroidPlatformPay.requestUrlFromJava("DownloadSaveData", id, merge);
        else if (platform == Config.PLATFORM_GOOGLEPLAY) PlayGamesSavedGames.Load("saveData", merge);
        else BmobCloud.Load("SaveData", id, (json, error) => merge(json));
    }
}
