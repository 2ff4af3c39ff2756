/*
 * Loads scene rows from SceneLib.bytes and builds level sequences from them. Scenes are filtered
 * by theme and kind, single random picks come from GetRandomScene, and GetRandomSceneList appends
 * to lists the caller owns. InitGameData must run before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StaticData_SceneLib : GameData
{
    public StaticData_SceneItem[] sceneList;

    public StaticData_SceneLib()
    {
        dataName = "StaticData_SceneLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_SceneItem> tempList = new List<StaticData_SceneItem>();
        // Rows 0 and 1 are headers; data rows need 6 tab-separated columns and a valid
        // ENUM_SceneThemeType name.
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/SceneLib.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_SceneItem tempItem = new StaticData_SceneItem();
            tempItem.sceneId = Fun.GetInt(itemStrList[0]);
            tempItem.scenePath = itemStrList[1].Trim();
            tempItem.themeType = (EnumDefine.ENUM_SceneThemeType)System.Enum.Parse(typeof(EnumDefine.ENUM_SceneThemeType), itemStrList[2].Trim());
            tempItem.sceneKind = itemStrList[3].Trim();
            tempItem.exitCount = Fun.GetInt(itemStrList[4]);
            tempItem.param1 = itemStrList[5].Trim();
            tempList.Add(tempItem);
        }
        sceneList = tempList.ToArray();
    }

    public StaticData_SceneItem GetSceneDataById(int id)
    {
        for (int i = 0; i < sceneList.Length; i++)
        {
            if (sceneList[i].sceneId == id)
            {
                return sceneList[i];
            }
        }
        return null;
    }

    // Kinds: "First" (opens a run's first theme), "Common", "Boss", "Treasure".
    List<StaticData_SceneItem> GetScenes(EnumDefine.ENUM_SceneThemeType theme, string kind)
    {
        // Kind is compared exactly and case-sensitively against the trimmed column; a copy of
        // sceneList is filtered, so sceneList itself is never changed.
        return new List<StaticData_SceneItem>(sceneList).FindAll(x => x.themeType == theme && x.sceneKind == kind);
    }

    StaticData_SceneItem GetRandomScene(EnumDefine.ENUM_SceneThemeType theme, string kind)
    {
        List<StaticData_SceneItem> list = GetScenes(theme, kind);
        // Returns null when the theme has no scene of that kind; otherwise each match is equally
        // likely.
        return list.Count == 0 ? null : list[Random.Range(0, list.Count)];
    }

    public StaticData_SceneItem GetBossSceneData(EnumDefine.ENUM_SceneThemeType theme)
    {
        return GetRandomScene(theme, "Boss");
    }

    public StaticData_SceneItem GetCommonSceneData(EnumDefine.ENUM_SceneThemeType theme)
    {
        return GetRandomScene(theme, "Common");
    }

    /// <summary>
    /// Adds count levels of the theme (a "First" scene leads unless notFirstSet, then distinct
    /// random "Common" scenes), then its boss scene; the theme's "Treasure" scenes go to treasures.
    /// </summary>
    public void GetRandomSceneList(ref List<int> levels, ref List<int> treasures, EnumDefine.ENUM_SceneThemeType theme, bool notFirstSet, int count)
    {
        // The First scene counts against count, so a count of 4 with a First scene gives it plus 3
        // Common scenes, then the boss.
        StaticData_SceneItem first = notFirstSet ? null : GetRandomScene(theme, "First");
        if (first != null)
        {
            levels.Add(first.sceneId);
            count--;
        }
        List<StaticData_SceneItem> commons = GetScenes(theme, "Common");
        // Picked scenes are removed so none repeats; if the theme has fewer Common scenes than
        // count, all of them are used and the list comes out short.
        for (int i = 0; i < count && commons.Count > 0; i++)
        {
            int idx = Random.Range(0, commons.Count);
            levels.Add(commons[idx].sceneId);
            commons.RemoveAt(idx);
        }
        // The boss scene is added after the commons, is not counted in count, and is skipped if
        // the theme has none.
        StaticData_SceneItem boss = GetBossSceneData(theme);
        if (boss != null)
        {
            levels.Add(boss.sceneId);
        }
        // Every Treasure scene of the theme is appended in file order, regardless of count, and
        // existing list contents are kept.
        foreach (StaticData_SceneItem x in GetScenes(theme, "Treasure"))
        {
            treasures.Add(x.sceneId);
        }
    }
}
