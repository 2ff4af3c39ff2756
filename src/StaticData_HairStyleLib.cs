/*
 * Loads the hair style table and looks styles up by id. hairStyleList stays null until
 * InitGameData runs, so lookups must come after it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StaticData_HairStyleLib : GameData {

	public StaticData_HairStyleItem[] hairStyleList;

	public StaticData_HairStyleLib()
	{
		dataName = "StaticData_HairStyleLib";
	}

	public override void InitGameData ()
	{
		base.InitGameData ();
		//读取本地文件
		List<StaticData_HairStyleItem> itemList = new List<StaticData_HairStyleItem>();
		//设置地址
		byte[] bytes =File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/HairStyleLib.bytes");
		string text = DataUtils.GetString(bytes);
		string[] lineArray = text.TrimEnd('\n').Split('\n');
		// Rows need at least nine fields; a trailing newline is trimmed first.
		for (int i = 2; i < lineArray.Length; i++)
		{
			string[] fieldArray = lineArray[i].Split('\t');
			StaticData_HairStyleItem item = new StaticData_HairStyleItem();
			// Fields 0 to 7 are trimmed of surrounding whitespace before parsing, so stray spaces
			// in the table do not reach ids, part names or flags.
			item.hairStyleId = Fun.GetInt(fieldArray[0].Trim());
			item._hairStyleName = fieldArray[1].Trim();
			item.hairBackName = fieldArray[2].Trim();
			item.hairTopName = fieldArray[3].Trim();
			item.hairMainName = fieldArray[4].Trim();
			item.isShowMouth = Fun.GetBool(fieldArray[5].Trim());
			item.isShowEar = Fun.GetBool(fieldArray[6].Trim());
			item.earName = fieldArray[7].Trim();
            item.isUnlock = Fun.GetBool(fieldArray[8]);

			itemList.Add(item);
		}
		hairStyleList = itemList.ToArray ();
	}

	public StaticData_HairStyleItem GetHairStyleDataById(int id)
	{
        for (int i = 0; i < hairStyleList.Length; i++)
        {
            // Returns the first style whose id matches, or null when none does.
            if (hairStyleList[i].hairStyleId == id)
            {
                return hairStyleList[i];
            }
        }
        return null;
	}

}
