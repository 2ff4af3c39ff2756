/*
 * Shared game enums. Some are cast from table columns or stored as numbers, so their members'
 * values must stay in place.
 */
namespace EnumDefine
{
    public enum ENUM_Lanaguage { E_EN, E_ZHCN, E_ZHTW, E_JPN, E_KR, ENUM_Lanaguage_CH }

    /// <summary>
    /// Chooses which spawner count range zone spawning uses; only Hard and Onelife have their own,
    /// and everything else uses normal.
    /// </summary>
    public enum ENUM_Difficuty { E_Normal = 0, E_Hard = 1, E_Onelife = 2 }

    /// <summary>
    /// Zone spawns are E_Enemy, and the zone's all-enemies-dead check looks only for this team.
    /// </summary>
    public enum ENUM_TeamType { E_Enemy = 0, E_Ally = 1 }

    public enum ENUM_ADType { E_Video, E_Page }

    public enum ENUM_VideoAD_Result { E_Suc, E_Failed }

    // Cast from EquipmentLib column 8 and stored as ints in equipmentData.bytes.
    public enum ENUM_EquipType
    {
        E_Armor = 0, E_Weapon_Sword = 1, E_Weapon_TwoHand = 2, E_Weapon_Bow = 3, E_Weapon_Spear = 4,
        E_Weapon_Staff = 5, E_Weapon_Hammer = 6, E_Weapon_Dagger = 7, E_Weapon_Shield = 8
    }

    // Cast from AchievementLib column 3.
    public enum ENUM_AchievementType
    {
        E_KillRoleCount = 0, E_UnlockWeaponType = 1, E_UpgradeWeapon = 2, E_UpgradePassiveItem = 3,
        E_UnlockPet = 4, E_PetLevel = 5, E_TalentCount = 6, E_UnlockTalentId = 7, E_UnlockHairStyle = 8,
        E_WishPool = 9, E_FinishDailyMission = 10, E_ArenaLayer = 11, E_UnlockItem = 12, E_OtherAchieveFinish = 13
    }

    // Cast from DailyMissionLib column 3.
    public enum ENUM_DailyMissionType
    {
        E_KillRole = 0, E_UpgradeEquip = 1, E_UpgradePassiveItem = 2, E_UpgradeTalent = 3, E_WishPool = 4
    }

    public enum ENUM_CombatFieldType { E_Normal, E_ArenaTower, E_MainField }

    public enum ENUM_SceneThemeType { E_Graveyard, E_Forest, E_Cave, E_Final, E_ArenaTower }

    /// <summary>
    /// Gold, soul, key and HP bottle are picked up by stepping on them; gold and soul get no loot
    /// hint when given.
    /// </summary>
    public enum ENUM_ItemType { E_EquipWPN, E_EquipArmor, E_Passive, E_Resource, E_Skill, E_AttrPassive, E_Gold, E_Soul, E_Key, E_HPBottle }

    /// <summary>
    /// Passed to AdjustAttrNetwork; attribute passives send one per parsed attribute.
    /// </summary>
    public enum ENUM_CombatFieldAttrType { E_MoveSpeed, E_MaxHPValue, E_BaseATK, E_BaseDEF, E_Crit, E_CritBonus, E_Cooldown }

    /// <summary>
    /// The only source, and attribute passives from loot use it too.
    /// </summary>
    public enum ENUM_AttrChangeSource { E_Talent }

    // One per Config.BUFF_* id.
    public enum ENUM_CombatFieldBuffType { E_Unhitable, E_Fire, E_Poison, E_Frozen, E_Shock, E_ReviveDebuff, E_StarBuff, E_Fury, E_FloorBuff, E_FrozenZone }

    public enum ENUM_RoleEffectSlotType { E_Root }

    public enum ENUM_TalentType { E_AttrChange, E_AddPassive, E_WorldParam }

    public enum ENUM_WorldParamType
    {
        E_StartCoin, E_StartWPN, E_StartChest, E_ExtraShopChest, E_TreasureExitHint, E_Discount, E_ATKAdjust_Sword,
        E_ATKAdjust_Twohand, E_ATKAdjust_Bow, E_FoodRestore, E_ExtraSoul, E_ExtraGold, E_NoCost, E_HPWhenEnterNewArea,
        E_MPWhenEnterNewArea, E_HasKey, E_StartKey, E_HPBottle, E_OneMoreChest, E_ShopItem, E_StartHeart, E_StartItem
    }

    public enum ENUM_RoleIniPassive
    {
        E_BloodMagic, E_GiantForce, E_TailwindSpeed, E_InstinctResponse, E_PassiveContainer_RuleBreaker,
        E_HighQuality_BloodMagic, E_HighQuality_GiantForce, E_HighQuality_TailwindSpeed, E_HighQuality_InstinctResponse,
        E_Legend_BloodMagic, E_Legend_TailwindSpeed, E_Legend_InstinctResponse, E_Legend_PassiveContainer_RuleBreaker,
        E_HighQuality_PassiveContainer_RuleBreaker, E_Legend_GiantForce
    }
}
