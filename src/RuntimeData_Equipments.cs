/*
 * Holds equipment progress: which equipment types and which items are locked, and each item's
 * upgrade level. InitRuntimeData_Equipments reads equipmentData.bytes, and ResetDataByText
 * rebuilds all three dictionaries from the enum and the static equipment list, using saved values
 * where present and forcing configured starter types and items to unlocked. Each level up or
 * unlock writes the full state back through SaveData, then notifies listeners and re-evaluates
 * achievements, and for level ups also daily missions. Saved data are lists of Vec2 pairs whose x
 * is an id and whose y is a value.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[Serializable]
public class RuntimeData_Equipments_SaveData{
	public string apkVersion = string.Empty;
	public string deviceUniCode = string.Empty;
	
	public List<Vec2> equipTypeLockList = new List<Vec2>();
	public List<Vec2> equipLevelList = new List<Vec2>();
	public List<Vec2> equipLockList = new List<Vec2>();
}

public class RuntimeData_Equipments{
	/// <summary>
	/// Raised after a level up with the item id and its new level, once the new state has been
	/// saved.
	/// </summary>
	public Delegate_RuntimeDataEquipments_OnLevelUp Event_OnLevelUp;
	public Delegate_RuntimeDataEquipments_OnUnlock Event_OnUnlock;

	/// <summary>
	/// After a load, this holds one entry for each value of ENUM_EquipType; true means locked.
	/// </summary>
	public Dictionary<EnumDefine.ENUM_EquipType, bool> equipTypeLockDic = new Dictionary<EnumDefine.ENUM_EquipType, bool>();

	/// <summary>
	/// After a load, both dictionaries hold one entry per id in StaticDataManager.equipmentLib, so
	/// the getters' fallbacks apply only to ids outside that list.
	/// </summary>
	public Dictionary<int, int> equipLevelDic = new Dictionary<int, int>();
	public Dictionary<int, bool> equipLockDic = new Dictionary<int, bool>();

	public void InitRuntimeData_Equipments (){
		string text = string.Empty;
		if (File.Exists (Config.RuntimeData_PersistentPath + "equipmentData.bytes")) {
			byte[] data = File.ReadAllBytes (Config.RuntimeData_PersistentPath + "equipmentData.bytes");
			text = DataUtils.GetString (data);
		}
		ResetDataByText (text);
	}

	public void ResetDataByText(string saveDataText){
		RuntimeData_Equipments_SaveData saveData = JsonUtility.FromJson (saveDataText, typeof(RuntimeData_Equipments_SaveData)) as RuntimeData_Equipments_SaveData;
		// All three dictionaries are cleared first, so a load replaces the current state entirely
		// instead of merging into it.
		equipLevelDic.Clear ();
		equipLockDic.Clear ();
		equipTypeLockDic.Clear ();

		foreach (int type in EnumDefine.ENUM_EquipType.GetValues(typeof(EnumDefine.ENUM_EquipType))) {
			EnumDefine.ENUM_EquipType equipType = (EnumDefine.ENUM_EquipType)type;

			// A type with no saved entry starts locked; a saved entry's y overrides that.
			bool lockEquip = true;
			if (saveData != null) {
				for (int j = 0; j < saveData.equipTypeLockList.Count; j++) {
					if (saveData.equipTypeLockList[j].x == (int)equipType) {
						lockEquip = Fun.GetBool(saveData.equipTypeLockList[j].y);
						break;
					}
				}
			}

			// Types in Config.EQUIPMENTTYPE_INITUNLOCK are unlocked whatever the save says, so a
			// saved lock can never keep them locked.
			for (int k = 0; k < Config.EQUIPMENTTYPE_INITUNLOCK.Length; k++) {
				if (equipType == Config.EQUIPMENTTYPE_INITUNLOCK [k]) {
					lockEquip = false;
					break;
				}
			}
			
			equipTypeLockDic.Add (equipType, lockEquip);
		}

		for (int i = 0; i < StaticDataManager.equipmentLib.equipList.Length; i++) {
			int equipId = StaticDataManager.equipmentLib.equipList[i].equipId;
			int level = 0;
			bool equipLocked = true;
			// Saved entries for ids not in the static equipment list are dropped, because only
			// listed ids are looked up.
			if (saveData != null) {
				for (int j = 0; j < saveData.equipLevelList.Count; j++) {
					if (equipId == saveData.equipLevelList[j].x){
						level = saveData.equipLevelList[j].y;
						if(level > Config.EQUIPMENT_UPGRADELEVEL_CAP){
							level = Config.EQUIPMENT_UPGRADELEVEL_CAP;
						}
						break;
					}
				}
				for (int j = 0; j < saveData.equipLockList.Count; j++) {
					if (equipId == saveData.equipLockList[j].x){
						Vec2 vec = saveData.equipLockList[j];
						// Only a y of exactly 1 reads as locked; any other saved value leaves the
						// item unlocked.
						equipLocked = vec.y.Equals(1);
						break;
					}
				}
			}

			for (int k = 0; k < Config.EQUIPMENT_INITUNLOCK.Length; k++) {
				if (Config.EQUIPMENT_INITUNLOCK[k] == equipId) {
					equipLocked = false;
					break;
				}
			}
			equipLevelDic.Add (equipId, level);
			equipLockDic.Add (equipId, equipLocked);
		}

		// If there is no save data, or it lacks the version or device stamp, the rebuilt state is
		// written at once so the file carries both stamps.
		if (saveData == null || string.IsNullOrEmpty (saveData.apkVersion) || string.IsNullOrEmpty (saveData.deviceUniCode)) {
			SaveData ();
		}
	}

	public int GetEquipLevel(int equipId){
		if(equipLevelDic.ContainsKey(equipId)){
			return equipLevelDic[equipId];
		}
		return 0;
	}
	public void Equip_LevelUp(int equipId){
		// Unknown ids are ignored: nothing is saved, raised or counted.
		if (equipLevelDic.ContainsKey (equipId)) {
			equipLevelDic [equipId] = equipLevelDic [equipId] + 1;
			SaveData ();
			if(Event_OnLevelUp != null){
				Event_OnLevelUp(equipId, equipLevelDic[equipId]);
			}

			// Achievements are rechecked against all item levels, not just this one, and each
			// unfinished daily mission of type E_UpgradeEquip gains one; null mission slots are
			// skipped.
			ReCheckAchievement();

			for(int j = 0; j < RuntimeDataManager.dailyMissionData.dailyMissionList.Length; j++){
				if(RuntimeDataManager.dailyMissionData.dailyMissionList[j] != null && RuntimeDataManager.dailyMissionData.dailyMissionList[j].isFinished == false){
					StaticData_DailyMissionItem missionData = RuntimeDataManager.dailyMissionData.dailyMissionList[j].GetDailyMissionData();
					if(missionData.dailyMissionType == EnumDefine.ENUM_DailyMissionType.E_UpgradeEquip){
						RuntimeDataManager.dailyMissionData.dailyMissionList[j].AddCount(1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Items at level 3 and above share the top tier; a level-N achievement counts items at N or
	/// higher. For example, param "2,4" needs at least four items at level 2 or above.
	/// </summary>
	public void ReCheckAchievement(){
		int levelOne = 0;
		int levelTwo = 0;
		int levelThree = 0;

		foreach(KeyValuePair<int, int> pair in equipLevelDic){
			if(pair.Value == 1){
				levelOne++;
			}else if(pair.Value == 2){
				levelTwo++;
			}else if(pair.Value >= 3){
				levelThree++;
			}
		}

		for(int j = 0; j < StaticDataManager.achievementLib.achievementList.Length; j++){
			if(StaticDataManager.achievementLib.achievementList[j].achievementType == EnumDefine.ENUM_AchievementType.E_UpgradeWeapon){
				string[] param = DataUtils.SplitStringToStringList(StaticDataManager.achievementLib.achievementList[j].param1);
				int level = Fun.GetInt(param[0]);
				int count = Fun.GetInt(param[1]);
				// Because && binds tighter than ||, each clause pairs one level value with its own
				// tier sum; a level of 3 or more is checked against levelThree alone.
				if(level >= 3 && levelThree >= count || (level == 2 && (levelThree + levelTwo) >= count) || (level == 1 && (levelThree + levelTwo + levelOne) >= count)){
					if(RuntimeDataManager.achievementData.GetAchievementFinished(StaticDataManager.achievementLib.achievementList[j].achievementId) == false){
						RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[j].achievementId, true);
					}
				}
			}
		}
	}

	public bool GetEquipLocked(int equipId){
		if(equipLockDic.ContainsKey(equipId)){
			return equipLockDic[equipId];
		}
		// Ids with no entry count as locked.
		return true;
	}

	public bool GetEquipTypeLocked(EnumDefine.ENUM_EquipType type){
		if (equipTypeLockDic.ContainsKey (type)) {
			return equipTypeLockDic[type];
		}
		return true;
	}

	public void UnlockEquip(int equipId){
		Debug.Log ("[RuntimeData] Unlock equipment Id : " + equipId);
		if (equipLockDic.ContainsKey (equipId)) {
			equipLockDic[equipId] = false;
			SaveData();
			// Both unlock paths push an update through RuntimeDataManager.UpdateUserData with only
			// the third flag set.
			RuntimeDataManager.UpdateUserData (false, false, true, false, false, false, false, false);

			if(Event_OnUnlock != null){
				Event_OnUnlock(equipId);
			}
		}
	}

	public void UnlockEquipType(EnumDefine.ENUM_EquipType type){
		Debug.Log ("[RuntimeData] Unlock equipment type : " + type.ToString());
		if (equipTypeLockDic.ContainsKey (type)) {
			equipTypeLockDic[type] = false;
			SaveData();
			RuntimeDataManager.UpdateUserData (false, false, true, false, false, false, false, false);

			for(int j = 0; j < StaticDataManager.achievementLib.achievementList.Length; j++){
				if(StaticDataManager.achievementLib.achievementList[j].achievementType == EnumDefine.ENUM_AchievementType.E_UnlockWeaponType){
					if(RuntimeDataManager.achievementData.GetAchievementFinished(StaticDataManager.achievementLib.achievementList[j].achievementId) == false){
						// The param1 of an E_UnlockWeaponType achievement is read as the integer
						// value of the equipment type it refers to.
						EnumDefine.ENUM_EquipType tempType = (EnumDefine.ENUM_EquipType)Fun.GetInt(StaticDataManager.achievementLib.achievementList[j].param1);
						if(tempType == type){
							RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[j].achievementId, true);
						}
					}
				}
			}
		}
	}

	public void SaveData(){
		string text = GetSaveDataText ();
		SaveDataByString(text);
	}

	public string GetSaveDataText(){
		RuntimeData_Equipments_SaveData saveData = new RuntimeData_Equipments_SaveData ();
		saveData.deviceUniCode = SystemInfo.deviceUniqueIdentifier;
		saveData.apkVersion = Config.curAPKVer;
		
		foreach(KeyValuePair<EnumDefine.ENUM_EquipType, bool> pair in equipTypeLockDic){
			int type = (int)pair.Key;
			int locked = pair.Value ? 1 : 0;
			saveData.equipTypeLockList.Add (new Vec2 (type, locked));
		}
		foreach(KeyValuePair<int, int> pair in equipLevelDic){
			// Level 0 entries are not written; on load a missing level defaults to 0, so nothing
			// is lost.
			if(pair.Value > 0){
				saveData.equipLevelList.Add(new Vec2(pair.Key, pair.Value));
			}
		}
		foreach(KeyValuePair<int, bool> pair in equipLockDic){
			// Written as 1 for locked and 0 for unlocked, matching the exact-1 test in
			// ResetDataByText.
			saveData.equipLockList.Add(new Vec2(pair.Key, pair.Value ? 1 : 0));
		}
		
		return JsonUtility.ToJson (saveData);
	}

	public void SaveDataByString(string saveDataText){
		if (!Directory.Exists (Config.RuntimeData_PersistentPath)) {
			Directory.CreateDirectory (Config.RuntimeData_PersistentPath);
		}
		
		DataUtils.SaveStringToPath(saveDataText, Config.RuntimeData_PersistentPath + "equipmentData.bytes");
	}

	public delegate void Delegate_RuntimeDataEquipments_OnLevelUp(int id, int level);
	public delegate void Delegate_RuntimeDataEquipments_OnUnlock(int id);
}
