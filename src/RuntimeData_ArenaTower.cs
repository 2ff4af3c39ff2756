/*
 * Keeps the player's arena tower progress and ticket count in memory and mirrors them to a JSON
 * file under the persistent data path. InitRuntimeData_ArenaTower reads the file and hands its
 * text to ResetDataByText, which fills the fields or falls back to defaults. ResetArenaTower,
 * AddLayer, AddTicket and SubTicket each end by calling SaveCurrentData when they change anything,
 * so the file follows every change. RuntimeData_ArenaTower_SaveData is the shape written to that
 * file.
 */
using UnityEngine;
using System.IO;

public class RuntimeData_ArenaTower
{
	public int curTicket;
	public int curLayer;
	public int curEnemyLevel;
	public int maxLayer;
	public int maxEnemyCount;
	public int maxLayer_Hard;
	public int maxEnemyCount_Hard;

	public string apkVersion = string.Empty;
	public string deviceUniCode = string.Empty;
	public string lastTimeArenaTower = string.Empty;

	public RuntimeData_ArenaTower()
	{

	}
	
	/// <summary>
	/// When the file is absent, the empty text still goes to ResetDataByText, and its null branch
	/// handles any text that yields no object.
	/// </summary>
	public void InitRuntimeData_ArenaTower()
	{
		string saveDataText = string.Empty;
		if(File.Exists(Config.RuntimeData_PersistentPath+"arenaTowerData.bytes"))
		{
			byte[] data = File.ReadAllBytes(Config.RuntimeData_PersistentPath+"arenaTowerData.bytes");
			saveDataText = DataUtils.GetString(data);
		}

		ResetDataByText(saveDataText);
	}

	public void ResetDataByText(string saveDataText)
	{
		RuntimeData_ArenaTower_SaveData saveData = JsonUtility.FromJson(saveDataText, typeof(RuntimeData_ArenaTower_SaveData)) as RuntimeData_ArenaTower_SaveData;

		if(saveData != null)
		{
			curLayer = saveData.curLayer;
			curEnemyLevel = saveData.curEnemyLevel;
			lastTimeArenaTower = saveData.lastTimeArenaTower;

			maxLayer = saveData.maxLayer;
			maxEnemyCount = saveData.maxEnemyCount;

			maxLayer_Hard = saveData.maxLayer_Hard;
			maxEnemyCount_Hard = saveData.maxEnemyCount_Hard;

			curTicket = saveData.curTicket;
		}
		else
		{
			curLayer = 0;
			curEnemyLevel = 0;
			// A fresh profile starts with a full ticket count. The defaults are written out at
			// once, so the file exists on the next start.
			curTicket = Config.ARENATOWER_TICKET_MAX;

			maxLayer = 0;
			maxEnemyCount = 0;

			maxLayer_Hard = 0;
			maxEnemyCount_Hard = 0;

			SaveCurrentData();
		}
	}

	public void ResetArenaTower()
	{
		curLayer = 0;
		curEnemyLevel = 0;
		SaveCurrentData();
	}

	public void AddLayer()
	{
		curLayer++;
		// Integer division raises the enemy level once every three layers: layers 0 to 2 give 0,
		// and layer 7 gives 2.
		curEnemyLevel = curLayer / 3;
		SaveCurrentData();
	}

	/// <summary>
	/// Unlocks every not-yet-finished E_ArenaLayer achievement whose param1, read as an integer, is
	/// at or below the current layer. This object itself is not saved here.
	/// </summary>
	public void RecheckArenaAchievement()
	{
		for(int i = 0; i < StaticDataManager.achievementLib.achievementList.Length; i++)
		{
			if(StaticDataManager.achievementLib.achievementList[i].achievementType == EnumDefine.ENUM_AchievementType.E_ArenaLayer)
			{
				if(!RuntimeDataManager.achievementData.GetAchievementFinished(StaticDataManager.achievementLib.achievementList[i].achievementId))
				{
					int param1 = Fun.GetInt(StaticDataManager.achievementLib.achievementList[i].param1);
					if(curLayer >= param1)
					{
						RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[i].achievementId, true);
					}
				}
			} 
		}
	}

	public void AddTicket(int addCount, string timeStr)
	{
		// Clamps at ARENATOWER_TICKET_MAX: were the maximum 5, holding 4 and adding 3 would leave
		// 5. The time stamp is replaced even when the clamp discards the whole gain.
		curTicket = Mathf.Min(curTicket + addCount, Config.ARENATOWER_TICKET_MAX);

		lastTimeArenaTower = timeStr;

		SaveCurrentData();
	}

	public void SubTicket()
	{
		if(curTicket > 0)
		{
			// Only the drop from a full count stamps lastTimeArenaTower, and it is skipped while
			// TimeManager reports a disconnect. Later drops keep the earlier stamp.
			if(curTicket == Config.ARENATOWER_TICKET_MAX)
			{
				if(!TimeManager.isDisconnet)
				{
					lastTimeArenaTower = TimeManager.instance.GetCurrentTime();
				}
			}
			curTicket --;

			SaveCurrentData();
		}
	}

	/// <summary>
	/// Combines the current fields with the device identifier and current app version, creates the
	/// folder if needed and overwrites arenaTowerData.bytes.
	/// </summary>
	public void SaveCurrentData()
	{
		RuntimeData_ArenaTower_SaveData saveData = new RuntimeData_ArenaTower_SaveData();

		// own basic data
		saveData.deviceUniCode = SystemInfo.deviceUniqueIdentifier;
		saveData.apkVersion = Config.curAPKVer;

		// user data
		saveData.curLayer = curLayer;
		saveData.curEnemyLevel = curEnemyLevel;
		saveData.lastTimeArenaTower = lastTimeArenaTower;

		saveData.maxLayer = maxLayer;
		saveData.maxEnemyCount = maxEnemyCount;

		saveData.maxLayer_Hard = maxLayer_Hard;
		saveData.maxEnemyCount_Hard = maxEnemyCount_Hard;

		saveData.curTicket = curTicket;

		// local save
		string dataStr = JsonUtility.ToJson(saveData);
		
		if(!Directory.Exists(Config.RuntimeData_PersistentPath))
		{
			System.IO.Directory.CreateDirectory(Config.RuntimeData_PersistentPath);
		}
		DataUtils.SaveStringToPath(dataStr, Config.RuntimeData_PersistentPath + "arenaTowerData.bytes");
	}
}

/// <summary>
/// JsonUtility matches fields by name, so these names are the keys in the saved JSON.
/// </summary>
public class RuntimeData_ArenaTower_SaveData
{
	public int curLayer;
	public int curEnemyLevel;
	public int maxLayer;
	public int maxEnemyCount;
	public int maxLayer_Hard;
	public int maxEnemyCount_Hard;

	public int curTicket;

	public string apkVersion = string.Empty; 
	public string deviceUniCode = string.Empty;
	public string lastTimeArenaTower = string.Empty;
}
