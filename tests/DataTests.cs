/*
 * Checks the static-data layer through its public entry points. A start installs the bundled
 * tables and a version file into the persistent folder and fills the manager's table list, after
 * which id lookups on each library return rows. Absent ids give null, and a bad or missing table
 * file makes that library's InitGameData throw. The scene and loot randomisers must follow the
 * tables, and the language table must answer per user language, with a table written to the
 * persistent folder replacing the bundled one. Each test first builds its state through a Play
 * helper, so the static libraries it reads belong to that start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using EnumDefine;
using Xunit;

public class DataTests
{
    [Fact]
    public void TheStartInstallsTheBundledTablesAndEveryNamedIdIsFound()
    {
        // Play.Title runs a full start up to the title, so the version file, the table list and
        // the loading text can all be checked afterwards.
        Play.Title();
        string dir = Application.persistentDataPath;
        // The version file is compared verbatim, so a trailing newline or space in it would fail
        // this check.
        Assert.Equal("1_0_1", File.ReadAllText(Path.Combine(dir, "excelDataVER.bytes")));
        Assert.Equal(22, StaticDataManager.gameDataList.Count);
        Assert.StartsWith("Loading", UIManager.instance.loadingPanel.processText.text);

        // Several of these ids are used by other tests too, such as the loot string items and the
        // Iron, Treat and tutorial weapon ids, so a missing row here would also break those tests.
        foreach (int id in new[] { 1011001, 1012001, 1012002, 1032000, 1052001, 1052303, 1991001, 1970101, 1970201, 1980101, 50101001 })
            Assert.NotNull(StaticDataManager.lootItemLib.GetLootItemById(id));
        // Weapon ids from the start list are looked up in the equipment library, while the armor
        // ids are looked up in the loot library, so the two lists are checked against different
        // tables.
        foreach (int id in Config.INITWEAPONLIST) Assert.NotNull(StaticDataManager.equipmentLib.GetEquipmentById(id));
        foreach (int id in Config.INITARMORLIST) Assert.NotNull(StaticDataManager.lootItemLib.GetLootItemById(id));
        Assert.NotNull(StaticDataManager.equipmentLib.GetEquipmentById(50101001));
        foreach (int id in new[] { 1001, 1003, 1004 })
            Assert.NotNull(StaticDataManager.roleAttrLib.GetAttrItemById(StaticDataManager.roleLib.GetRoleItemById(id).attrId));
        foreach (int id in new[] { 1003, 1004 }) Assert.NotNull(StaticDataManager.followpetLib.GetFollowPetDataById(id));
        foreach (int id in new[] { 2001001, 2001003, 2999999 }) Assert.NotNull(StaticDataManager.buffLib.GetBuffById(id));
        foreach (int id in new[] { 99001001, 99001005 }) Assert.NotNull(StaticDataManager.projectileLib.GetProjectileById(id));
        foreach (int id in new[] { 101001, 101004 }) Assert.NotNull(StaticDataManager.hairStyleLib.GetHairStyleDataById(id));
        foreach (int id in new[] { 100002, 800001, 899001 }) Assert.NotNull(StaticDataManager.sceneLib.GetSceneDataById(id));
        foreach (int id in new[] { 1051006, 1041001, 1011001 }) Assert.NotNull(StaticDataManager.dailyMissionLib.GetDailyMissionDataById(id));
        Assert.NotNull(StaticDataManager.storeProductLib.GetStoreProductById(101100));
        // The localised string must hold two format placeholders in order; filling them with 2 and
        // 5 must give exactly this English text.
        Assert.Equal("Loading data 2/5", string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_loading_data"), 2, 5));

        // Tables saved with a trailing newline load the same rows on the next start.
        int achievements = StaticDataManager.achievementLib.achievementList.Length, buffs = StaticDataManager.buffLib.buffList.Length;
        // An extra "\n" on every installed table mimics a file saved with a blank last line; the
        // loaders must skip that line instead of adding an empty row or throwing.
        foreach (string table in Directory.GetFiles(Path.Combine(dir, "StaticDataTXT"))) File.AppendAllText(table, "\n");
        Play.Restart();
        // Engine.exceptions gathers exceptions raised during the restart, so an empty list means
        // no loader failed on the blank line.
        Assert.Empty(Engine.exceptions);
        Assert.Equal(achievements, StaticDataManager.achievementLib.achievementList.Length);
        Assert.Equal(buffs, StaticDataManager.buffLib.buffList.Length);
    }

    [Fact]
    public void LoadersFailOnABadTableAndLookupsOfAbsentIdsGiveNull()
    {
        // Only the tables are loaded here; id 1 is absent from every library below, so each lookup
        // must return null rather than throw.
        Play.Tables();
        string tables = Path.Combine(Application.persistentDataPath, "StaticDataTXT");
        Assert.Null(StaticDataManager.lootItemLib.GetLootItemById(1));
        Assert.Null(StaticDataManager.roleLib.GetRoleItemById(1));
        Assert.Null(StaticDataManager.sceneLib.GetSceneDataById(1));
        Assert.Null(StaticDataManager.equipmentLib.GetEquipmentById(1));
        Assert.Null(StaticDataManager.skillLib.GetSkillById(1));
        Assert.Null(StaticDataManager.talentMapLib.GetTalentMapById(1));

        string scenes = Path.Combine(tables, "SceneLib.bytes");
        // InitGameData reads the file again, so the edit takes effect without a restart, and a
        // theme name that is not in the enum must surface as ArgumentException.
        File.WriteAllText(scenes, File.ReadAllText(scenes).Replace("E_Forest", "E_Nowhere"));
        Assert.Throws<ArgumentException>(() => StaticDataManager.sceneLib.InitGameData());
        // With the installed file gone, the hair style loader must fail with
        // FileNotFoundException.
        File.Delete(Path.Combine(tables, "HairStyleLib.bytes"));
        Assert.Throws<FileNotFoundException>(() => StaticDataManager.hairStyleLib.InitGameData());
    }

    [Fact]
    public void RandomScenesAndItemsFollowTheTables()
    {
        Play.Tables();
        StaticData_SceneLib lib = StaticDataManager.sceneLib;
        var levels = new List<int>();
        var treasures = new List<int>();
        // The result is read by position: a fixed first scene, two middle scenes in random order
        // (so they are compared as a SortedSet), a final scene, and one treasure scene in the
        // separate list.
        lib.GetRandomSceneList(ref levels, ref treasures, ENUM_SceneThemeType.E_Graveyard, false, 3);
        Assert.Equal(100001, levels[0]);
        Assert.Equal(new[] { 100101, 100102 }, new SortedSet<int>(levels.GetRange(1, 2)));
        Assert.Equal(100999, levels[3]);
        Assert.Equal(new[] { 100901 }, treasures);
        // Only levels is cleared. The forest call asks for 4 scenes with the flag set but yields
        // exactly two, so the forest rows limit the list below the requested count.
        levels.Clear();
        lib.GetRandomSceneList(ref levels, ref treasures, ENUM_SceneThemeType.E_Forest, true, 4);
        Assert.Equal(new[] { 200101, 200999 }, levels);
        // The arena tower theme answers with different scenes for the boss lookup and for the
        // common lookup.
        Assert.Equal(899001, lib.GetBossSceneData(ENUM_SceneThemeType.E_ArenaTower).sceneId);
        Assert.Equal(800001, lib.GetCommonSceneData(ENUM_SceneThemeType.E_ArenaTower).sceneId);

        StaticData_LootItemLib loot = StaticDataManager.lootItemLib;
        // A fixed-id loot string with count 2 and a last argument of 0 gives two entries of
        // 1011001; each y is 1, not the 5 written after the colon.
        Assert.Equal(new[] { new Vector2(1011001, 1), new Vector2(1011001, 1) }, loot.GetRandomItems("[1011001:5]", string.Empty, 2, 0));
        // Every one of the 20 draws of the weapon type is 1092001, so under these arguments the
        // table offers no other weapon.
        List<Vector2> wpn = loot.GetRandomItems(string.Empty, "[E_EquipWPN:1]", 20, 2);
        Assert.Equal(20, wpn.Count);
        Assert.All(wpn, v => Assert.Equal(1092001, (int)v.x));
        // A type with no matching items gives an empty list, while a type name that is not in the
        // enum throws ArgumentException.
        Assert.Empty(loot.GetRandomItems(string.Empty, "[E_Resource:1]", 5, 0));
        Assert.Throws<ArgumentException>(() => loot.GetRandomItems(string.Empty, "[E_Nothing:1]", 1, 0));
    }

    [Fact]
    public void LanguageAnswersInTheUserLanguageAndADownloadedTableWins()
    {
        Play.Fresh();
        // Config.USERLANGUAGE is static, so it is restored in finally to keep later tests in their
        // own language.
        var saved = Config.USERLANGUAGE;
        try
        {
            StaticDataManager.InitLanguage();
            Config.USERLANGUAGE = ENUM_Lanaguage.E_EN;
            Assert.Equal("Installing data", StaticDataManager.languageLib.GetLanaguage("uiText_downloadingDataLocal"));
            // An unknown key comes back unchanged as the key itself.
            Assert.Equal("no_such_key", StaticDataManager.languageLib.GetLanaguage("no_such_key"));

            string dir = Path.Combine(Application.persistentDataPath, "StaticDataTXT");
            Directory.CreateDirectory(dir);
            // The columns are tab-separated: key, then English, then the next language's column.
            // "[a][b]" in that column comes back as "a\nb", so each bracketed part becomes a line.
            File.WriteAllText(Path.Combine(dir, "Language.bytes"), "k\tone\t[a][b]\ndup\tx\ty");
            // After this reload the written table replaces the bundled one.
            StaticDataManager.InitLanguage();
            Assert.Equal("one", StaticDataManager.languageLib.GetLanaguage("k"));
            Config.USERLANGUAGE = ENUM_Lanaguage.E_ZHCN;
            Assert.Equal("a\nb", StaticDataManager.languageLib.GetLanaguage("k"));
            // Under Chinese, a bundled key that is not in the written file now gives back the key
            // itself, so the bundled rows are not merged in.
            Assert.Equal("uiText_downloadingDataLocal", StaticDataManager.languageLib.GetLanaguage("uiText_downloadingDataLocal"));
            Config.USERLANGUAGE = ENUM_Lanaguage.E_JPN;
            // The written rows have no Japanese column, so the key itself is returned.
            Assert.Equal("k", StaticDataManager.languageLib.GetLanaguage("k"));
        }
        finally { Config.USERLANGUAGE = saved; }
    }
}
