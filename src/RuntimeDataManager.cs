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
        passiveData.InitRuntimeData_Equipments();

        petData = new RuntimeData_Pet();
        petData.InitRuntimeData_Pet();

        attrPassiveData = new RuntimeData_AttrPassive();
        attrPassiveData.InitRuntimeData_AttrPassive();

        dailyMissionData = new RuntimeData_DailyMission();
        dailyMissionData.InitRuntimeData_DailyMission();

        arenaTowerData = new RuntimeData_ArenaTower();
        arenaTowerData.InitRuntimeData_ArenaTower();

        if (dailyRewardData == null)
        {
            GameObject go = new GameObject("RuntimeData_DailyReward");
            Object.DontDestroyOnLoad(go);
            dailyRewardData = go.AddComponent<RuntimeData_DailyReward>();
        }
        dailyRewardData.InitRuntimeData_DailyReward();
    }

    /// <summary>
    /// Sends the flagged parts of the save to the player's cloud copy: world, equipment,
    /// resources, talents, passives, pets, then achievements and potions.
    /// </summary>
    public static void UpdateUserData(bool isAll, bool world = false, bool equip = false, bool resource = false, bool talent = false, bool passive = false, bool pet = false, bool other = false)
    {
        throw new System.NotImplementedException();
    }
}
