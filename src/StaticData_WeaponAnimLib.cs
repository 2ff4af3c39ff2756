/*
 * Loads WeaponAnimLib.bytes into weaponAnimList and finds the row for an equipment type and action
 * name pair. Rows start after the first two lines and need six tab-separated columns; InitGameData
 * must run before any lookup.
 */
using System.Collections.Generic;
using System.IO;

public class StaticData_WeaponAnimLib : GameData
{
    public StaticData_WeaponAnimItem[] weaponAnimList;

    public StaticData_WeaponAnimLib()
    {
        dataName = "StaticData_WeaponAnimLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_WeaponAnimItem> tempList = new List<StaticData_WeaponAnimItem>();
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/WeaponAnimLib.bytes")).TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_WeaponAnimItem tempItem = new StaticData_WeaponAnimItem();
            tempItem.weaponAnimId = Fun.GetInt(itemStrList[0]);
            // Enum.Parse throws on a type name ENUM_EquipType lacks, stopping the load.
            tempItem.equipType = (EnumDefine.ENUM_EquipType)System.Enum.Parse(typeof(EnumDefine.ENUM_EquipType), itemStrList[1].Trim());
            tempItem.actionName = itemStrList[2].Trim();
            tempItem.animName = itemStrList[3].Trim();
            tempItem.param1 = itemStrList[4].Trim();
            tempItem.param2 = itemStrList[5].Trim();
            tempList.Add(tempItem);
        }
        weaponAnimList = tempList.ToArray();
    }

    public StaticData_WeaponAnimItem GetWeaponAnim(EnumDefine.ENUM_EquipType type, string actionName)
    {
        for (int i = 0; i < weaponAnimList.Length; i++)
        {
            // Both keys must match; string == compares ordinally and case-sensitively, and stored
            // action names were trimmed, so a name passed with surrounding spaces finds nothing.
            if (weaponAnimList[i].equipType == type && weaponAnimList[i].actionName == actionName)
            {
                return weaponAnimList[i];
            }
        }
        return null;
    }
}
