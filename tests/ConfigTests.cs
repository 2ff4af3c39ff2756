/*
 * Feeds GameStarter.ResetConfig tab-separated key and value text and checks the static Config
 * fields it fills. Starter runs Play.Fresh and then adds a new GameStarter to a new GameObject;
 * the first test covers every value form, and the second covers the two inputs that throw.
 */
using System;
using UnityEngine;
using EnumDefine;
using Xunit;

public class ConfigTests
{
    static GameStarter Starter()
    {
        Play.Fresh();
        return new GameObject("starter").AddComponent<GameStarter>();
    }

    [Fact]
    public void ResetConfigReadsEveryKey()
    {
        // There is one line per key, with key and value split by a tab. The values cover plain
        // numbers, an a:b pair, bracketed lists, a {[type][value]} map and a brace string. The
        // last line has an unknown key and a trailing carriage return, and it must pass without
        // throwing.
        string text = string.Join("\n", new[] {
            "CANDONATE\t1", "STARTCOIN\t12", "BASE_MOVESPEED\t2.5", "BASE_MAXHPBOTTLE\t300",
            "SHOWTREASUREEXITCHANCE\t40", "CHEST_LOOTID_NORMAL_01\t1", "CHEST_LOOTID_NORMAL_02\t2",
            "CHEST_LOOTID_NORMAL_03\t3", "CHEST_LOOTID_BOSS\t4", "EQUIPMENT_UPGRADELEVEL_CAP\t6",
            "ROLE_ATTR_ADJUST_HP\t0.5", "ROLE_ATTR_ADJUST_ATK\t0.25", "ROLE_ATTR_ADJUST_DEF\t0.125",
            "LOOT_ATTRPASSIVECOUNTRANGE\t2:5", "EQUIPMENT_INITUNLOCK\t[7][8]",
            "EQUIPMENTTYPE_INITUNLOCK\t[E_Armor][E_Weapon_Bow]", "PASSIVE_INITUNLOCK\t[9]",
            "EQUIPMENT_UNLOCKPRICE\t{[E_Weapon_Spear][0:3000]}{[E_Weapon_Staff][1:101100]}",
            "INITWEAPONLIST\t[11][12]", "INITARMORLIST\t[13]", "DAILYREWARD_TIMEOFFSET\t100",
            "DAILYMISSION_TIMEOFFSET\t200", "DAILYREWARD_COUNT\t300", "WISHINGPOOL_COST\t40",
            "WISHINGPOOL_LOOTSTRING\t{10,a}{30,b}", "ATTRPASSIVE_PRICE\t[1000][3000]",
            "UNKNOWN\tvalue\r" });
        Starter().ResetConfig(text);

        Assert.True(Config.CANDONATE);
        Assert.Equal(12, Config.STARTCOIN);
        // BASE_MOVESPEED lands in PLAYER_MOVESPEED, not in a field of its own name.
        Assert.Equal(2.5f, Config.PLAYER_MOVESPEED);
        Assert.Equal(300, Config.BASE_MAXHPBOTTLE);
        Assert.Equal(40, Config.SHOWTREASUREEXITCHANCE);
        Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { Config.CHEST_LOOTID_NORMAL_01, Config.CHEST_LOOTID_NORMAL_02, Config.CHEST_LOOTID_NORMAL_03, Config.CHEST_LOOTID_BOSS });
        Assert.Equal(6, Config.EQUIPMENT_UPGRADELEVEL_CAP);
        Assert.Equal(new[] { 0.5f, 0.25f, 0.125f }, new[] { Config.ROLE_ATTR_ADJUST_HP, Config.ROLE_ATTR_ADJUST_ATK, Config.ROLE_ATTR_ADJUST_DEF });
        // 2:5 splits into the x and y of the range.
        Assert.Equal(2, Config.LOOT_ATTRPASSIVECOUNTRANGE.x);
        Assert.Equal(5, Config.LOOT_ATTRPASSIVECOUNTRANGE.y);
        Assert.Equal(new[] { 7, 8 }, Config.EQUIPMENT_INITUNLOCK);
        Assert.Equal(new[] { ENUM_EquipType.E_Armor, ENUM_EquipType.E_Weapon_Bow }, Config.EQUIPMENTTYPE_INITUNLOCK);
        Assert.Equal(new[] { 9 }, Config.PASSIVE_INITUNLOCK);
        // The map keeps the text after the type as a string, 1:101100 here.
        Assert.Equal("1:101100", Config.EQUIPMENT_UNLOCKPRICE[ENUM_EquipType.E_Weapon_Staff]);
        Assert.Equal(new[] { 11, 12 }, Config.INITWEAPONLIST);
        Assert.Equal(new[] { 13 }, Config.INITARMORLIST);
        Assert.Equal(new[] { 100, 200, 300 }, new[] { Config.DAILYREWARD_TIMEOFFSET, Config.DAILYMISSION_TIMEOFFSET, Config.DAILYREWARD_COUNT });
        Assert.Equal("{10,a}{30,b}", Config.WISHINGPOOL_LOOTSTRING);
        // The total weight is derived from the loot string: 10 + 30 = 40.
        Assert.Equal(40, Config.WISHINGPOOL_TOTALWEIGHT);
        // The two bracketed values of ATTRPASSIVE_PRICE fill the two POTIONUPGRADE levels.
        Assert.Equal(new[] { 1000, 3000 }, new[] { Config.POTIONUPGRADE_LEVEL1, Config.POTIONUPGRADE_LEVEL2 });
    }

    [Fact]
    public void ResetConfigThrowsOnAKeyWithoutATabAndOnAnUnknownEquipType()
    {
        GameStarter starter = Starter();
        // A line with no tab has no value part and throws IndexOutOfRangeException; an unknown
        // enum name throws ArgumentException, so neither bad line is skipped.
        Assert.Throws<IndexOutOfRangeException>(() => starter.ResetConfig("STARTCOIN"));
        Assert.Throws<ArgumentException>(() => starter.ResetConfig("EQUIPMENTTYPE_INITUNLOCK\t[E_Nothing]"));
    }
}
