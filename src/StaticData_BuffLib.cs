/*
 * Reads the buff table, a tab-separated text file under the persistent path, into
 * StaticData_BuffItem objects, skipping its first two rows. Enum columns are parsed by name and an
 * optional effect column is split into an attachment slot and a resource path. GetBuffById then
 * finds entries by id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class StaticData_BuffLib : GameData
{
    public StaticData_BuffItem[] buffList;

    public StaticData_BuffLib()
    {
        dataName = "StaticData_BuffLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_BuffItem> tempList = new List<StaticData_BuffItem>();

        byte[] tempBytes = File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/BuffLib.bytes");
        string tempStr = DataUtils.GetString(tempBytes);
        string[] lineStrList = tempStr.TrimEnd('\n').Split('\n');
        for (int i = 2; i < lineStrList.Length; i++)
        {

            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_BuffItem tempItem = new StaticData_BuffItem();
            tempItem.buffId = Fun.GetInt(itemStrList[0]);
            tempItem._buffName = itemStrList[1];
            tempItem._buffDes = itemStrList[2];
            tempItem.isDebuff = Fun.GetBool(itemStrList[3]);
            // Enum.Parse matches names, so column 4 must spell an ENUM_CombatFieldBuffType member
            // exactly or loading throws.
            tempItem.buffType = (EnumDefine.ENUM_CombatFieldBuffType)System.Enum.Parse(typeof(EnumDefine.ENUM_CombatFieldBuffType), itemStrList[4]);
            tempItem.buffMaxStack = Fun.GetInt(itemStrList[5]);
            tempItem.buffDuration = Fun.GetFloat(itemStrList[6]);
            tempItem.buffTick = Fun.GetInt(itemStrList[7]);
            // Column 8 is optional: when filled, its first part must name an
            // ENUM_RoleEffectSlotType member and a second part must exist for the path; when
            // empty, the buff uses E_Root with no effect.
            if (itemStrList[8].Length > 0) {
                string[] strList = DataUtils.SplitStringToStringList(itemStrList[8]);
                tempItem.effectSlotType = (EnumDefine.ENUM_RoleEffectSlotType)System.Enum.Parse(typeof(EnumDefine.ENUM_RoleEffectSlotType), strList[0]);
                tempItem.effectResPath = strList[1];
            } else {
                tempItem.effectSlotType = EnumDefine.ENUM_RoleEffectSlotType.E_Root;
                tempItem.effectResPath = string.Empty;
            }
            tempItem.tickResPath = itemStrList[9];
            tempItem.sfxResPath = itemStrList[10];
            tempItem.tickSfxResPath = itemStrList[11];
            tempItem.param1 = itemStrList[12];
            // This is the last column, so on CRLF rows the stored value ends in '\r'. Every row
            // needs at least fourteen columns.
            tempItem.param2 = itemStrList[13];
            tempList.Add(tempItem);

        }

        buffList = tempList.ToArray();

    }

    /// <summary>
    /// Linear search returning the first match, or null when no row has the id.
    /// </summary>
    public StaticData_BuffItem GetBuffById(int id) {
        for (int i = 0; i < buffList.Length; i++) {
            if (buffList[i].buffId == id) {
                return buffList[i];
            }
        }
        return null;
    }

}

/// <summary>
/// Text fields hold language keys resolved through languageLib on each read; the param columns stay
/// as raw strings.
/// </summary>
public class StaticData_BuffItem
{
    public int buffId;
    public string _buffName;
    public string buffName {
        get {
            return StaticDataManager.languageLib.GetLanaguage(_buffName);
        }
    }
    public string _buffDes;
    public string buffDes {
        get {
            return StaticDataManager.languageLib.GetLanaguage(_buffDes);
        }
    }
    public bool isDebuff;
    public EnumDefine.ENUM_CombatFieldBuffType buffType;
    public int buffMaxStack;
    public float buffDuration;
    public int buffTick;
    public EnumDefine.ENUM_RoleEffectSlotType effectSlotType;
    public string effectResPath;
    public string tickResPath;
    public string sfxResPath;
    public string tickSfxResPath;
    public string param1;
    public string param2;
}
