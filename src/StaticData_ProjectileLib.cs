/*
 * Reads ProjectileLib.bytes into projectileList through InitGameData, then answers id lookups from
 * that array; GetProjectileById needs InitGameData to have run first.
 */
using System.Collections.Generic;
using System.IO;

public class StaticData_ProjectileLib : GameData
{
    public StaticData_ProjectileItem[] projectileList;

    public StaticData_ProjectileLib()
    {
        dataName = "StaticData_ProjectileLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_ProjectileItem> tempList = new List<StaticData_ProjectileItem>();
        // Rows 0 and 1 are headers; every data row must have at least 11 tab-separated columns.
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/ProjectileLib.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_ProjectileItem tempItem = new StaticData_ProjectileItem();
            tempItem.projectileId = Fun.GetInt(itemStrList[0]);
            tempItem.resPath = itemStrList[1].Trim();
            // The column must name a DMGResult.ENUM_DMG_Type member with exact case; anything else
            // makes Enum.Parse throw and stops the whole load.
            tempItem.dmgType = (DMGResult.ENUM_DMG_Type)System.Enum.Parse(typeof(DMGResult.ENUM_DMG_Type), itemStrList[2].Trim());
            tempItem.startOffset = Fun.GetVector2(itemStrList[3]);
            tempItem.startOffsetRand = Fun.GetVector2(itemStrList[4]);
            tempItem.targetOffset = Fun.GetVector2(itemStrList[5]);
            tempItem.targetOffsetRand = Fun.GetVector2(itemStrList[6]);
            tempItem.height = Fun.GetFloat(itemStrList[7]);
            tempItem.duration = Fun.GetFloat(itemStrList[8]);
            tempItem.param1 = itemStrList[9].Trim();
            tempItem.param2 = itemStrList[10].Trim();
            tempList.Add(tempItem);
        }
        projectileList = tempList.ToArray();
    }

    public StaticData_ProjectileItem GetProjectileById(int id)
    {
        // Linear scan; the first match wins, and the result is null if no row has the id.
        for (int i = 0; i < projectileList.Length; i++)
        {
            if (projectileList[i].projectileId == id)
            {
                return projectileList[i];
            }
        }
        return null;
    }
}
