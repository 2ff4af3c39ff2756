/*
 * Takes a snapshot of an unfinished run as one JSON file. SaveRun reads the combat field data, the
 * main player and GameStarter's level lists, copies them into a fresh object and writes it to
 * path, replacing any earlier save. Loot lists are cut down to item ids, and dictionaries are
 * flattened into Vec2 pairs, because JsonUtility does not store dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A saved run in progress (combatFieldSaveData.bytes), restored by GameStarter.StartGame.
/// Lists of loot, passive and unlock entries hold ids; Vec2 lists hold (id, value) pairs.
/// </summary>
[System.Serializable]
public class Runtime_PlayerCombatFieldData {
    public int hairId;
    /// <summary>
    /// Holds only r, g and b of the hair colour; alpha is not kept.
    /// </summary>
    public Vector3 hairColor;
    public EnumDefine.ENUM_CombatFieldType combatFieldType;
    public List<EnumDefine.ENUM_SceneThemeType> themeList = new List<EnumDefine.ENUM_SceneThemeType>();
    public int curScenePrefixIdx;
    public int curLevel;
    public int curAttrPassiveCount;
    public int mainPlayerGetSoul;
    public bool isRevived;
    public bool isADRevived;
    public int reviveDebuffCount;
    public int followPetId;
    public List<int> okWeaponList = new List<int>();
    public List<int> okArmorList = new List<int>();
    public List<int> okSkillList = new List<int>();
    public List<int> okPassiveList = new List<int>();
    public List<Vec2> secretList = new List<Vec2>();
    public List<int> unlockedEquipList = new List<int>();
    public List<int> unlockedPassiveList = new List<int>();
    public List<RuntimeData_WorldData_KDData> kdData = new List<RuntimeData_WorldData_KDData>();
    public int curWeaponId;
    public string curWeaponEnchant;
    public int curArmorId;
    public string curArmorEnchant;
    public List<Vec2> passiveIdList = new List<Vec2>();
    public List<Vec2> curLootedResourceList = new List<Vec2>();
    public float curHP;
    public int curMP;
    public int curShield;
    public int curRage;
    public int curProtection;
    public int curKey;
    public int curGold;
    public int curSoul;
    public int adjustSoul;
    public int curHPBottleValue;
    public int levelIdx;
    public List<int> levelList = new List<int>();
    public List<int> levelTreasureList = new List<int>();
    public List<bool> hasTreasureList = new List<bool>();
    public List<bool> foundTreasureList = new List<bool>();
    public List<Vector2> levelLoadingPosList = new List<Vector2>();

    /// <summary>
    /// Built anew on each access from the persistent folder and the configured file name, plus
    /// ".bytes".
    /// </summary>
    public static string path { get { return Config.RuntimeData_PersistentPath + Config.RUNTIMEDATAFILENAME_COMBATFIELDSAVEDATA + ".bytes"; } }

    // Writes the run as it enters levelList[levelIdx]; GameStarter.StartGame reads it back.
    public static void SaveRun(int levelIdx)
    {
        // Reads live objects, so GameStarter, the combat field data and the main player must all
        // exist when this is called.
        GameStarter gs = GameStarter.instance;
        RuntimeData_CombatField cf = RuntimeDataManager.combatFieldData;
        CombatRole_Player p = CombatFieldInfo.instance.mainPlayer;
        Runtime_PlayerCombatFieldData d = new Runtime_PlayerCombatFieldData();
        d.hairId = p.hairId;
        d.hairColor = new Vector3(p.hairColor.r, p.hairColor.g, p.hairColor.b);
        d.combatFieldType = cf.combatFieldType;
        d.themeList.AddRange(cf.themeList);
        d.curScenePrefixIdx = cf.curScenePrefixIdx;
        d.curLevel = cf.curLevel;
        d.curAttrPassiveCount = cf.curAttrPassiveCount;
        d.mainPlayerGetSoul = cf.mainPlayerGetSoul;
        d.isRevived = cf.isRevived;
        d.isADRevived = cf.isADRevived;
        d.reviveDebuffCount = cf.reviveDebuffCount;
        d.followPetId = p.followPetId;
        // Weapon, armor, skill and passive pools keep only ids, e.g. three loot entries become
        // three ints.
        Ids(cf.okWeaponList, d.okWeaponList);
        Ids(cf.okArmorList, d.okArmorList);
        Ids(cf.okSkillList, d.okSkillList);
        Ids(cf.okPassiveList, d.okPassiveList);
        // A secret flag becomes (key, 1 or 0), e.g. secret 12 marked true is stored as (12, 1).
        foreach (var kv in RuntimeData_CombatField.secretDic)
            d.secretList.Add(new Vec2(kv.Key, kv.Value ? 1 : 0));
        d.unlockedEquipList.AddRange(cf.unlockedEquipList);
        d.unlockedPassiveList.AddRange(cf.unlockedPassiveList);
        d.kdData.AddRange(cf.kdData);
        d.curWeaponId = p.equipManager.weaponData.equipId;
        d.curWeaponEnchant = p.equipManager.weaponEnchant;
        d.curArmorId = p.equipManager.armorData.equipId;
        d.curArmorEnchant = p.equipManager.armorEnchant;
        // Each passive is stored as (passiveId, stacked value), the pair AddPassiveById builds up.
        foreach (RolePassiveItem item in p.passiveManager.passiveList)
            d.passiveIdList.Add(new Vec2(item.passiveData.passiveId, item.value));
        foreach (var kv in p.inventory.inventoryDic)
            d.curLootedResourceList.Add(new Vec2(kv.Key, kv.Value));
        d.curHP = p.roleAttr.curHP;
        d.curMP = p.roleAttr.curMP;
        d.curShield = p.roleAttr.curShield;
        d.curRage = p.roleAttr.curRage;
        d.curProtection = p.curProtection;
        d.curKey = p.key;
        d.curGold = p.gold;
        d.curSoul = p.soul;
        // The run's soul beyond the world data's soul, e.g. 150 held against 120 saved stores 30.
        d.adjustSoul = p.soul - RuntimeDataManager.worldData.curMainPlayerSoul;
        d.curHPBottleValue = p.curHPBottle;
        d.levelIdx = levelIdx;
        d.levelList.AddRange(gs.levelList);
        d.levelTreasureList.AddRange(gs.levelTreasureList);
        d.hasTreasureList.AddRange(gs.hasTreasureList);
        d.foundTreasureList.AddRange(gs.foundTreasureList);
        d.levelLoadingPosList.AddRange(gs.levelLoadingPosList);
        DataUtils.SaveStringToPath(JsonUtility.ToJson(d), path);
    }

    /// <summary>
    /// Appends each loot item's itemId in order, without clearing the target list first.
    /// </summary>
    static void Ids(List<StaticData_LootItem> from, List<int> to)
    {
        foreach (StaticData_LootItem item in from)
            to.Add(item.itemId);
    }
}
