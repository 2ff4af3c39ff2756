/*
 * Tracks upgrade level and lock state for the passives that the static passive library flags as
 * item passives, normal or hard. Loading reads passiveData.bytes and rebuilds both dictionaries
 * from that library, merging in saved values and forcing Config.PASSIVE_INITUNLOCK to unlocked. It
 * rewrites the file when the save is absent or unstamped. Level ups are capped at each passive's
 * maxStar, saved, and then drive achievements and daily missions; unlocks are saved and pushed to
 * RuntimeDataManager.UpdateUserData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[Serializable]
public class RuntimeData_Passive_SaveData{
	public string apkVersion = string.Empty;
	public string deviceUniCode = string.Empty;
	
	public List<Vec2> passiveLevelList = new List<Vec2>();
	public List<Vec2> passiveLockList = new List<Vec2>();
}

public class RuntimeData_Passive{
	/// <summary>
	/// Only passives flagged isItemPassive_Normal or isItemPassive_Hard get entries; any other id
	/// reads as level 0 and locked.
	/// </summary>
	public Dictionary<int, int> passiveLevelDic = new Dictionary<int, int>();
	public Dictionary<int, bool> passiveLockDic = new Dictionary<int, bool>();

	public void InitRuntimeData_Passive (){
		string text = string.Empty;
		if (File.Exists (Config.RuntimeData_PersistentPath + "passiveData.bytes")) {
			byte[] data = File.ReadAllBytes (Config.RuntimeData_PersistentPath + "passiveData.bytes");
			text = DataUtils.GetString (data);
		}
		ResetDataByText (text);
	}

	public void ResetDataByText(string saveDataText){
		RuntimeData_Passive_SaveData saveData = JsonUtility.FromJson (saveDataText, typeof(RuntimeData_Passive_SaveData)) as RuntimeData_Passive_SaveData;
		passiveLevelDic.Clear ();
		passiveLockDic.Clear ();
		for (int i = 0; i < StaticDataManager.passiveLib.passiveList.Length; i++) {
			if(StaticDataManager.passiveLib.passiveList[i].isItemPassive_Normal || StaticDataManager.passiveLib.passiveList[i].isItemPassive_Hard){
				int id = StaticDataManager.passiveLib.passiveList[i].passiveId;
				int level = 0;
				bool locked = true;

				if (saveData != null) {
					for (int j = 0; j < saveData.passiveLevelList.Count; j++) {
						if (id == saveData.passiveLevelList[j].x){
							// Saved levels are taken as they are; the maxStar cap applies only
							// when leveling up.
							level = saveData.passiveLevelList[j].y;
							break;
						}
					}
					for (int j = 0; j < saveData.passiveLockList.Count; j++) {
						if (id == saveData.passiveLockList[j].x){
							Vec2 vec = saveData.passiveLockList[j];
							// Only a saved y of exactly 1 means locked.
							locked = vec.y.Equals(1);
							break;
						}
					}
				}

				// Passives in Config.PASSIVE_INITUNLOCK are unlocked regardless of the save.
				for (int j = 0; j < Config.PASSIVE_INITUNLOCK.Length; j++) {
					if (Config.PASSIVE_INITUNLOCK [j] == id) {
						locked = false;
						break;
					}
				}
				passiveLevelDic.Add (id, level);
				passiveLockDic.Add (id, locked);
			}
		}
		// A missing save, or one lacking the version or device stamp, is rewritten straight away
		// with the rebuilt state.
		if (saveData == null || string.IsNullOrEmpty (saveData.apkVersion) || string.IsNullOrEmpty (saveData.deviceUniCode)) {
			SaveData ();
		}
	}

	/// <summary>
	/// Unknown ids return 0, the same as a passive that was never upgraded.
	/// </summary>
	public int GetPassiveLevel(int passiveId){
		if (passiveLevelDic.ContainsKey (passiveId)) {
			return passiveLevelDic [passiveId];
		}

		return 0;
	}
	public void Passive_LevelUp(int passiveId){
		if (passiveLevelDic.ContainsKey (passiveId)) {
			StaticData_RolePassiveItem itemData = StaticDataManager.passiveLib.GetPassiveById(passiveId);

			// Mathf.Min holds the level at maxStar: with maxStar 3 and level 3, the level stays 3,
			// yet the save, the achievement check and the daily mission count below still run.
			passiveLevelDic [passiveId] = Mathf.Min( passiveLevelDic [passiveId] + 1, itemData.maxStar);
			SaveData ();

			ReCheckAchievement();

			// Each unfinished, non-null daily mission of type E_UpgradePassiveItem gains one.
			for(int j = 0; j < RuntimeDataManager.dailyMissionData.dailyMissionList.Length; j++){
				if(RuntimeDataManager.dailyMissionData.dailyMissionList[j] != null && RuntimeDataManager.dailyMissionData.dailyMissionList[j].isFinished == false){
					StaticData_DailyMissionItem missionData = RuntimeDataManager.dailyMissionData.dailyMissionList[j].GetDailyMissionData();
					if(missionData.dailyMissionType == EnumDefine.ENUM_DailyMissionType.E_UpgradePassiveItem){
						RuntimeDataManager.dailyMissionData.dailyMissionList[j].AddCount(1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Same tiering as equipment: level-N achievements count passives at level N or above.
	/// </summary>
	public void ReCheckAchievement(){
		int levelOne = 0;
		int levelTwo = 0;
		int levelThree = 0;
		
		foreach(KeyValuePair<int, int> pair in passiveLevelDic){
			if(pair.Value == 1){
				levelOne++;
			}else if(pair.Value == 2){
				levelTwo++;
			}else if(pair.Value >= 3){
				levelThree++;
			}
		}
		
		for(int j = 0; j < StaticDataManager.achievementLib.achievementList.Length; j++){
			if(StaticDataManager.achievementLib.achievementList[j].achievementType == EnumDefine.ENUM_AchievementType.E_UpgradePassiveItem){
				// As for equipment, param1 is split into level then count; a level of 3 or more is
				// compared against levelThree only.
				string[] param = DataUtils.SplitStringToStringList(StaticDataManager.achievementLib.achievementList[j].param1);
				int level = Fun.GetInt(param[0]);
				int count = Fun.GetInt(param[1]);
				if(level >= 3 && levelThree >= count || (level == 2 && (levelThree + levelTwo) >= count) || (level == 1 && (levelThree + levelTwo + levelOne) >= count)){
					if(RuntimeDataManager.achievementData.GetAchievementFinished(StaticDataManager.achievementLib.achievementList[j].achievementId) == false){
						RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[j].achievementId, true);
					}
				}
			}
		}
	}
	
	public bool GetPassiveLocked(int passiveId){
		if (passiveLockDic.ContainsKey (passiveId)) {
			return passiveLockDic[passiveId];
		}
		return true;
	}

	public void UnlockPassive(int passiveId){
		Debug.Log ("[RuntimeData] Unlock passive Id : " + passiveId);
		if (passiveLockDic.ContainsKey (passiveId)) {
			passiveLockDic[passiveId] = false;
			SaveData();
			// Only the sixth flag is set here, whereas equipment unlocks set the third.
			RuntimeDataManager.UpdateUserData (false, false, false, false, false, true, false, false);
		}
	}

	public void SaveData(){
		string text = GetSaveDataText ();
		SaveDataByText (text);
	}

	public string GetSaveDataText(){
		RuntimeData_Passive_SaveData saveData = new RuntimeData_Passive_SaveData ();
		saveData.deviceUniCode = SystemInfo.deviceUniqueIdentifier;
		saveData.apkVersion = Config.curAPKVer;

		foreach(KeyValuePair<int, int> pair in passiveLevelDic){
			// Level 0 entries are left out because a missing level loads as 0.
			if(pair.Value > 0){
				saveData.passiveLevelList.Add(new Vec2(pair.Key, pair.Value));
			}
		}
		foreach(KeyValuePair<int, bool> pair in passiveLockDic){
			// Locks are written as 1 or 0, matching the exact-1 test on load.
			saveData.passiveLockList.Add(new Vec2(pair.Key, pair.Value ? 1 : 0));
		}
		
		return JsonUtility.ToJson (saveData);
	}

	public void SaveDataByText(string saveDataText){
		if (!Directory.Exists (Config.RuntimeData_PersistentPath)) {
			Directory.CreateDirectory (Config.RuntimeData_PersistentPath);
		}
		
		DataUtils.SaveStringToPath(saveDataText, Config.RuntimeData_PersistentPath + "passiveData.bytes");
	}
}
