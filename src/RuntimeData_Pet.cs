/*
 * Holds pet progress: which pets are locked, each pet's level from 0 to 5, and the id of the pet
 * currently following. Loading reads petData.bytes and rebuilds both dictionaries from
 * StaticDataManager.followpetLib, using saved values where present. Every pet starts locked, and
 * there is no configured starter set. Level ups and unlocks save the whole state and then rerun
 * ReCheckPetAchievement, which works out unlock counts and level counts for achievements.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[Serializable]
public class RuntimeData_Pet_SaveData{
	public string apkVersion = string.Empty;
	public string deviceUniCode = string.Empty;

	public int curFollowPetId;
	public List<Vec2> petLockList = new List<Vec2>();
	public List<Vec2> petLevelList = new List<Vec2>();
}

public class RuntimeData_Pet {
	/// <summary>
	/// Restored from the save, or 0 when there is none; nothing in this class changes it after
	/// load.
	/// </summary>
	public int curFollowPetId;
	public Dictionary<int, bool> petLockDic = new Dictionary<int, bool>();
	public Dictionary<int, int> petLevelDic = new Dictionary<int, int>();

	public void InitRuntimeData_Pet (){
		string text = string.Empty;
		if (File.Exists (Config.RuntimeData_PersistentPath + "petData.bytes")) {
			byte[] data = File.ReadAllBytes (Config.RuntimeData_PersistentPath + "petData.bytes");
			text = DataUtils.GetString (data);
		}
		ResetDataByText (text);
	}

	public void ResetDataByText(string saveDataText){
		RuntimeData_Pet_SaveData saveData = JsonUtility.FromJson (saveDataText, typeof(RuntimeData_Pet_SaveData)) as RuntimeData_Pet_SaveData;
		petLockDic.Clear ();
		petLevelDic.Clear ();
		for (int i = 0; i < StaticDataManager.followpetLib.petList.Length; i++) {
			int id = StaticDataManager.followpetLib.petList[i].petId;
			bool isLocked = true;
			int level = 0;

			if (saveData != null) {
				for (int j = 0; j < saveData.petLockList.Count; j++) {
					if (id == saveData.petLockList[j].x){
						isLocked = Fun.GetBool(saveData.petLockList[j].y);
						break;
					}
				}
				for (int j = 0; j < saveData.petLevelList.Count; j++) {
					if (id == saveData.petLevelList[j].x){
						level = saveData.petLevelList[j].y;
						// Saved levels above 5 are lowered to 5, the same ceiling that PetLevelUp
						// keeps.
						if(level > 5){
							level = 5;
						}
						break;
					}
				}
			}
			petLockDic.Add(id, isLocked);
			petLevelDic.Add (id, level);
		}

		curFollowPetId = 0;
		if (saveData != null) {
			curFollowPetId = saveData.curFollowPetId;
		}
		// As in the other stores, a missing or unstamped save is rewritten at once.
		if (saveData == null || string.IsNullOrEmpty (saveData.apkVersion) || string.IsNullOrEmpty (saveData.deviceUniCode)) {
			SaveData ();
		}
	}

	public bool GetPetLocked(int petId){
		if(petLockDic.ContainsKey(petId)){
			return petLockDic[petId];
		}
		return true;
	}

	public int GetPetLevel(int petId){
		if(petLevelDic.ContainsKey(petId)){
			return petLevelDic[petId];
		}
		return 0;
	}

	public void PetLevelUp(int petId){
		if (petLevelDic.ContainsKey (petId)) {
			int level = petLevelDic [petId];
			// Level 5 is the ceiling: a pet at 5 is set back to 4 and then incremented, so it
			// stays at 5 while still saving and rechecking achievements.
			if (level + 1 > 5) {
				level = 4;
			}
			petLevelDic [petId] = level + 1;
			SaveData ();

			ReCheckPetAchievement();
		}
	}

	public void UnlockPet(int petId){
		Debug.Log ("[RuntimeData] Unlock pet Id : " + petId);
		if (petLockDic.ContainsKey (petId)) {
			petLockDic[petId] = false;
			SaveData();

			ReCheckPetAchievement();
		}
	}

	public void ReCheckPetAchievement(){
		int count = 0;
		// Counts all unlocked pets, for E_UnlockPet achievements.
		foreach(KeyValuePair<int, bool> pair in petLockDic){
			if(pair.Value == false){
				count++;
			}
		}

		int maxLevel = 0;
		int curLevelCount = 0;
		// Finds the highest level and how many pets share it; with levels 5, 5 and 3 this gives
		// maxLevel 5 and curLevelCount 2, and if every pet is at 0 the count equals the number of
		// pets.
		foreach(KeyValuePair<int, int> pair in petLevelDic){
			if(pair.Value > maxLevel){
				maxLevel = pair.Value;
				curLevelCount = 1;
			}else if(pair.Value == maxLevel){
				curLevelCount++;
			}
		}

		for(int j = 0; j < StaticDataManager.achievementLib.achievementList.Length; j++){
			if(StaticDataManager.achievementLib.achievementList[j].achievementType == EnumDefine.ENUM_AchievementType.E_UnlockPet){
				// For E_UnlockPet, param1 is the number of unlocked pets required.
				int param = Fun.GetInt(StaticDataManager.achievementLib.achievementList[j].param1);
				if(count >= param){
					if(RuntimeDataManager.achievementData.GetAchievementFinished(StaticDataManager.achievementLib.achievementList[j].achievementId) == false){
						RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[j].achievementId, true);
					}
				}
			}
			if(StaticDataManager.achievementLib.achievementList[j].achievementType == EnumDefine.ENUM_AchievementType.E_PetLevel){
				if(RuntimeDataManager.achievementData.GetAchievementFinished(StaticDataManager.achievementLib.achievementList[j].achievementId) == false){
					// For E_PetLevel, param1 lists count first and level second, the reverse of
					// the equipment and passive achievements; "2,4" with levels 5, 5 and 3
					// unlocks, since maxLevel 5 is at least 4 and two pets share it.
					string[] param = DataUtils.SplitStringToStringList(StaticDataManager.achievementLib.achievementList[j].param1);
					int pCount = Fun.GetInt(param[0]);
					int pLevel = Fun.GetInt(param[1]);

					if(maxLevel >= pLevel && curLevelCount >= pCount){
						RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[j].achievementId, true);
					}
				}
			}
		}
	}

	public void SaveData(){
		string text = GetSaveDataText ();
		SaveDataByText (text);
	}

	public string GetSaveDataText(){
		RuntimeData_Pet_SaveData saveData = new RuntimeData_Pet_SaveData ();
		saveData.deviceUniCode = SystemInfo.deviceUniqueIdentifier;
		saveData.apkVersion = Config.curAPKVer;

		saveData.petLockList = new List<Vec2> ();
		foreach(KeyValuePair<int, bool> pair in petLockDic){
			saveData.petLockList.Add(new Vec2(pair.Key, pair.Value ? 1 : 0));
		}

		saveData.petLevelList = new List<Vec2> ();
		// Unlike the other stores, every level is written here, including 0.
		foreach(KeyValuePair<int, int> pair in petLevelDic){
			saveData.petLevelList.Add(new Vec2(pair.Key, pair.Value));
		}

		saveData.curFollowPetId = curFollowPetId;
		
		return JsonUtility.ToJson (saveData);
	}

	public void SaveDataByText(string saveDataText){
		if (!Directory.Exists (Config.RuntimeData_PersistentPath)) {
			Directory.CreateDirectory (Config.RuntimeData_PersistentPath);
		}
		
		DataUtils.SaveStringToPath(saveDataText, Config.RuntimeData_PersistentPath + "petData.bytes");
	}
}
