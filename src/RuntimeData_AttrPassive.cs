/*
 * Tracks five potion upgrade levels, each from 0 to 2, and saves them as JSON in
 * attrPassive.bytes. It also pushes four of them into the shared loot table by rewriting
 * randWeight_Hard on the attrPassive items held in StaticDataManager. Loading and each successful
 * upgrade call ResetPotionLevel before saving, so the loot weights match the levels just set.
 * Saving is split into GetSaveDataText and SaveDataByText, so the JSON can be built and written
 * separately, and ResetDataByText accepts text from any source.
 */
using UnityEngine;
using System.IO;

public class RuntimeData_AttrPassive
{
	public int atkPotionLevel;
	public int defPotionLevel;
	public int hpPotionLevel;
	public int critPotionLevel;
	public int heartPotionLevel;

	public RuntimeData_AttrPassive()
	{

	}
	
	public void InitRuntimeData_AttrPassive()
	{
		string saveDataText = string.Empty;
		if(File.Exists(Config.RuntimeData_PersistentPath+"attrPassive.bytes"))
		{
			byte[] data = File.ReadAllBytes(Config.RuntimeData_PersistentPath+"attrPassive.bytes");
			saveDataText = DataUtils.GetString(data);
		}

		ResetDataByText(saveDataText);
	}

	public void ResetDataByText(string saveDataText)
	{
		RuntimeData_AttrPassive_SaveData saveData = JsonUtility.FromJson(saveDataText, typeof(RuntimeData_AttrPassive_SaveData)) as RuntimeData_AttrPassive_SaveData;

		// Levels are zeroed first, so a missing or unparsable save leaves every potion at level 0.
		this.atkPotionLevel = 0;
		this.defPotionLevel = 0;
		this.hpPotionLevel = 0;
		this.critPotionLevel = 0;
		this.heartPotionLevel = 0;

		if(saveData != null)
		{
			atkPotionLevel = saveData.atkPotionLevel;
			defPotionLevel = saveData.defPotionLevel;
			hpPotionLevel = saveData.hpPotionLevel;
			critPotionLevel = saveData.critPotionLevel;
			heartPotionLevel = saveData.heartPotionLevel;
		}

		// Runs on both paths because the weights live in static data and must be brought in line
		// with whatever levels were just loaded.
		ResetPotionLevel();

		// The file is rewritten when nothing was parsed, or when the saved app version or device
		// identifier is empty. Rewriting stamps both with the current values.
		if(saveData == null || (string.IsNullOrEmpty(saveData.apkVersion) || string.IsNullOrEmpty(saveData.deviceUniCode)) )
		{
			SaveData();
		}
	}

	public void UpgradeATKPotion()
	{
		// Level 2 is the cap. At the cap the call returns before touching the weights or the file;
		// the other Upgrade methods follow the same pattern.
		if(atkPotionLevel >= 2)
		{
			return;
		}
		atkPotionLevel++;

		ResetPotionLevel();

		SaveData();
	}

	public void UpgradeDEFPotion()
	{
		if(defPotionLevel >= 2)
		{
			return;
		}
		defPotionLevel++;

		ResetPotionLevel();

		SaveData();
	}

	public void UpgradeHPPotion()
	{
		if(hpPotionLevel >= 2)
		{
			return;
		}
		hpPotionLevel++;

		ResetPotionLevel();

		SaveData();
	}

	public void UpgradeCritPotion()
	{
		if(critPotionLevel >= 2)
		{
			return;
		}
		critPotionLevel++;

		ResetPotionLevel();

		SaveData();
	}

	public void UpgradeHeartPotion()
	{
		if(heartPotionLevel >= 2)
		{
			return;
		}
		heartPotionLevel++;

		ResetPotionLevel();

		SaveData();
	}

	/// <summary>
	/// For each of attack, defence, HP and crit, three item ids form a tier set, and only the one
	/// matching the current level gets weight 1. For example, atkPotionLevel 1 gives 1052002 weight
	/// 1 and gives 1052001 and 1052003 weight 0. Items with any other id keep their weights.
	/// </summary>
	public void ResetPotionLevel()
	{
		for(int i = 0; i < StaticDataManager.lootItemLib.itemList_attrPassive.Length; i++)
		{
			switch(StaticDataManager.lootItemLib.itemList_attrPassive[i].itemId)
			{
			case 1052001:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = atkPotionLevel == 0 ? 1 : 0;
				break;
			case 1052002:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = atkPotionLevel == 1 ? 1 : 0;
				break;
			case 1052003:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = atkPotionLevel == 2 ? 1 : 0;
				break;
			case 1052101:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = defPotionLevel == 0 ? 1 : 0;
				break;
			case 1052102:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = defPotionLevel == 1 ? 1 : 0;
				break;
			case 1052103:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = defPotionLevel == 2 ? 1 : 0;
				break;
			case 1052201:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = hpPotionLevel == 0 ? 1 : 0;
				break;
			case 1052202:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = hpPotionLevel == 1 ? 1 : 0;
				break;
			case 1052203:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = hpPotionLevel == 2 ? 1 : 0;
				break;
			case 1052301:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = critPotionLevel == 0 ? 1 : 0;
				break;
			case 1052302:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = critPotionLevel == 1 ? 1 : 0;
				break;
			case 1052303:
				StaticDataManager.lootItemLib.itemList_attrPassive[i].randWeight_Hard = critPotionLevel == 2 ? 1 : 0;
				break;
			}
		}
	}

	public void SaveData()
	{
		SaveDataByText(GetSaveDataText());
	}

	/// <summary>
	/// Each save is stamped with this device's identifier and the current app version.
	/// </summary>
	public string GetSaveDataText()
	{
		RuntimeData_AttrPassive_SaveData saveData = new RuntimeData_AttrPassive_SaveData();

		// own basic data
		saveData.deviceUniCode = SystemInfo.deviceUniqueIdentifier;
		saveData.apkVersion = Config.curAPKVer;

		// user data
		saveData.atkPotionLevel = atkPotionLevel;
		saveData.defPotionLevel = defPotionLevel;
		saveData.hpPotionLevel = hpPotionLevel;
		saveData.critPotionLevel = critPotionLevel;
		saveData.heartPotionLevel = heartPotionLevel;

		return JsonUtility.ToJson(saveData);
	}
	
	public void SaveDataByText(string saveDataText)
	{
		// local save
		if(!Directory.Exists(Config.RuntimeData_PersistentPath))
		{
			Directory.CreateDirectory(Config.RuntimeData_PersistentPath);
		}
		DataUtils.SaveStringToPath(saveDataText, Config.RuntimeData_PersistentPath + "attrPassive.bytes");
	}
}

public class RuntimeData_AttrPassive_SaveData
{
	public int atkPotionLevel;
	public int defPotionLevel;
	public int hpPotionLevel;
	public int critPotionLevel;
	public int heartPotionLevel;

	public string apkVersion = string.Empty; 
	public string deviceUniCode = string.Empty;
}
