/*
 * Keeps the player's count of each resource item in
 * StaticDataManager.lootItemLib.itemList_resource, persisted in resourceData.bytes. Loading builds
 * one entry per listed id with saved counts merged in, and rewrites the file when the save is
 * absent or unstamped. Each change to a count saves the whole dictionary again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[Serializable]
public class RuntimeData_ResourceItem_SaveData{
	public string apkVersion = string.Empty;
	public string deviceUniCode = string.Empty;

	public List<Vec2> resourceCountList = new List<Vec2>();
}

public class RuntimeData_ResourceItem{
	/// <summary>
	/// Ids not in the resource list have no entry; they read as 0 and are ignored by both
	/// AddResource overloads.
	/// </summary>
	public Dictionary<int, int> resourceCount = new Dictionary<int, int>();

	public void InitRuntimeData_ResourceItem (){
		string text = string.Empty;
		if (File.Exists (Config.RuntimeData_PersistentPath + "resourceData.bytes")) {
			byte[] data = File.ReadAllBytes (Config.RuntimeData_PersistentPath + "resourceData.bytes");
			text = DataUtils.GetString (data);
		}
		ResetDataByText (text);
	}

	public void ResetDataByText(string saveDataText){
		RuntimeData_ResourceItem_SaveData saveData = JsonUtility.FromJson (saveDataText, typeof(RuntimeData_ResourceItem_SaveData)) as RuntimeData_ResourceItem_SaveData;
		resourceCount.Clear ();
		for (int i = 0; i < StaticDataManager.lootItemLib.itemList_resource.Length; i++) {
			int id = StaticDataManager.lootItemLib.itemList_resource[i].itemId;
			int count = 0;

			if (saveData != null) {
				// Without save data, every count starts at 0.
				for (int j = 0; j < saveData.resourceCountList.Count; j++) {
					if (id == saveData.resourceCountList[j].x){
						count = saveData.resourceCountList[j].y;
						break;
					}
				}
			}
			resourceCount.Add (id, count);
		}

		if (saveData == null || string.IsNullOrEmpty (saveData.apkVersion) || string.IsNullOrEmpty (saveData.deviceUniCode)) {
			SaveData ();
		}
	}

	public int GetResourceCount(int itemId){
		if(resourceCount.ContainsKey(itemId)){
			return resourceCount[itemId];
		}
		return 0;
	}

	public void AddResource(int itemId, int itemCount){
		if (resourceCount.ContainsKey (itemId)) {
			// itemCount may be negative to spend resources; a total below zero is set to 0, so
			// spending 10 of 4 leaves 0.
			resourceCount[itemId] = resourceCount[itemId] + itemCount;
			if(resourceCount[itemId] < 0){
				resourceCount[itemId] = 0;
			}
			SaveData();
		}
	}

	public void AddResource(List<Vec2> itemList){
		for (int i = 0; i < itemList.Count; i++) {
			// Unknown ids are skipped and totals are not floored at zero here; the save runs once
			// after the whole list, even if no id matched.
			if (resourceCount.ContainsKey (itemList[i].x)) {
				resourceCount[itemList[i].x] = resourceCount[itemList[i].x] + itemList[i].y;
			}
		}
		SaveData ();
	}

	public void SaveData(){
		string text = GetSaveDataText ();
		SaveDataByText (text);
	}

	public string GetSaveDataText(){
		RuntimeData_ResourceItem_SaveData saveData = new RuntimeData_ResourceItem_SaveData ();
		saveData.deviceUniCode = SystemInfo.deviceUniqueIdentifier;
		saveData.apkVersion = Config.curAPKVer;
		
		foreach(KeyValuePair<int, int> pair in resourceCount){
			// Only positive counts are written; a missing id loads as 0.
			if(pair.Value > 0){
				saveData.resourceCountList.Add(new Vec2(pair.Key, pair.Value));
			}
		}
		return JsonUtility.ToJson (saveData);
	}

	public void SaveDataByText(string saveDataText){
		if (!Directory.Exists (Config.RuntimeData_PersistentPath)) {
			Directory.CreateDirectory (Config.RuntimeData_PersistentPath);
		}
		
		DataUtils.SaveStringToPath(saveDataText, Config.RuntimeData_PersistentPath + "resourceData.bytes");
	}
}
