/*
 * Loads the daily mission table from the persistent data folder into an array of
 * StaticData_DailyMissionItem and looks rows up by id. InitGameData must run before
 * GetDailyMissionDataById, since the array stays null until then. Each item keeps its name and
 * description as language keys and resolves them through the language library when they are read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StaticData_DailyMissionLib : GameData {

	public StaticData_DailyMissionItem[] dailyMissionList;

	public StaticData_DailyMissionLib()
	{
		dataName = "StaticData_DailyMissionLib";
	}

	public override void InitGameData ()
	{
		base.InitGameData ();
		//读取本地文件
		List<StaticData_DailyMissionItem> itemList = new List<StaticData_DailyMissionItem>();
		//设置地址
		byte[] bytes =File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/DailyMissionLib.bytes");
		string text = DataUtils.GetString(bytes);
		string[] lineArray = text.TrimEnd('\n').Split('\n');
		// The first two lines of the table are headers, so data rows start at index 2. A trailing
		// newline is trimmed first, so it leaves no empty last row.
		for (int i = 2; i < lineArray.Length; i++)
		{
			string[] fieldArray = lineArray[i].Split('\t');
			StaticData_DailyMissionItem item = new StaticData_DailyMissionItem();
			// Columns 0 to 8 map to fields in order, so each data row needs at least nine
			// tab-separated cells or the indexing throws.
			item.dailyMissionId = Fun.GetInt(fieldArray[0]);
			item._dailyMissionName = fieldArray[1];
			item._dailyMissionDes=fieldArray[2];
			item.dailyMissionType= (EnumDefine.ENUM_DailyMissionType)Fun.GetInt(fieldArray[3]);
			item.dailyMissionIcon= fieldArray[4];
			item.dailyMissionRewardType= fieldArray[5];
            item.dailyMissionRewardValue = fieldArray[6];
            item.param1 = fieldArray[7];
            // param1 keeps the raw cell text, while param1List holds the same cell split into its
            // entries, so callers can use either form.
            item.param1List = DataUtils.SplitStringToStringList(fieldArray[7]);
            item.targetCount = Fun.GetInt(fieldArray[8]);

			itemList.Add(item);
		}
		dailyMissionList = itemList.ToArray ();
	}


	public StaticData_DailyMissionItem GetDailyMissionDataById(int id)
	{
		// A linear scan returns the first row with a matching id. Null entries are skipped, and
		// null comes back when nothing matches.
		for (int i=0;i<dailyMissionList.Length;i++)
		{
			if(dailyMissionList[i]!=null)
			{
				if(dailyMissionList[i].dailyMissionId==id)
				{
					return dailyMissionList[i];
				}
			}
		}
		return null;
	}

}

public class StaticData_DailyMissionItem
{
	public int dailyMissionId;
	public string _dailyMissionName;
	public string _dailyMissionDes;
    public EnumDefine.ENUM_DailyMissionType dailyMissionType;
	public string dailyMissionIcon;
	public string dailyMissionRewardType;
    public string dailyMissionRewardValue;
    public string param1;
    public int targetCount;
    public string[] param1List;

    public string dailyMissionName
    {
		get
		{
			return StaticDataManager.languageLib.GetLanaguage(_dailyMissionName);
		}
	}

	public string dailyMissionDes
	{
		get
		{
			return StaticDataManager.languageLib.GetLanaguage(_dailyMissionDes);
		}
	}

}
