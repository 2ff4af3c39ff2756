/*
 * Keeps the daily reward state: when it was last reset, how many rewards have been claimed since
 * then, and five reward slots stored as Vec2 pairs. InitRuntimeData_DailyReward reads
 * dailyReward.bytes and passes the text to ResetDataByText, which falls back to built-in defaults
 * when no save object results. FinishDailyReward and ResetDailyReward change the state and write
 * it straight back through SaveData, which serializes a snapshot built by GetSaveDataText. Both
 * the reset check and the cooldown come from TimeManager.GetDailyRewardTimeDif.
 */
using System;
using UnityEngine;
using System.IO;

[Serializable]
public class RuntimeData_DailyReward_SaveData{
	/// <summary>
	/// GetSaveDataText stamps these two fields on every save, but loading never reads them back.
	/// </summary>
	public string apkVersion = string.Empty;
	public string deviceUniCode = string.Empty;
	
	public string lastTimeDailyReward;
	public int finishedDailyRewardCount;
	public Vec2[] curDailyRewardItemId;
}

public class RuntimeData_DailyReward : MonoBehaviour {
	public string lastTimeDailyReward = string.Empty;
	public int finishedDailyRewardCount;
	public Vec2[] curDailyRewardItemId;

	public void InitRuntimeData_DailyReward (){
		string text = string.Empty;
		if (File.Exists (Config.RuntimeData_PersistentPath + "dailyReward.bytes")) {
			byte[] data = File.ReadAllBytes (Config.RuntimeData_PersistentPath + "dailyReward.bytes");
			text = DataUtils.GetString (data);
		}
		ResetDataByText (text);
	}

	public void ResetDataByText(string saveDataText){
		RuntimeData_DailyReward_SaveData saveData = JsonUtility.FromJson (saveDataText, typeof(RuntimeData_DailyReward_SaveData)) as RuntimeData_DailyReward_SaveData;
		lastTimeDailyReward = saveData == null ?  string.Empty : saveData.lastTimeDailyReward;
		finishedDailyRewardCount = saveData == null ? 0 : saveData.finishedDailyRewardCount;

		// The slots are always rebuilt as a fresh five-element array, and saved pairs are copied
		// entry by entry instead of sharing the deserialized objects.
		curDailyRewardItemId = new Vec2[5];
		if (saveData != null) {
			for (int j = 0; j < saveData.curDailyRewardItemId.Length; j++) {
				curDailyRewardItemId [j] = new Vec2 (saveData.curDailyRewardItemId[j].x, saveData.curDailyRewardItemId[j].y);
			}
		}
		else{
			// With no save data, the same five defaults as ResetDailyReward are used, so change
			// the two lists together.
			curDailyRewardItemId = new Vec2[5];
			curDailyRewardItemId [0] = new Vec2 (1970101, 30);
			curDailyRewardItemId [1] = new Vec2 (Config.LOOTID_SOUL, 100);
			curDailyRewardItemId [2] = new Vec2 (1970201, 30);
			curDailyRewardItemId [3] = new Vec2 (1980101, 1);
			curDailyRewardItemId [4] = new Vec2 (Config.LOOTID_SOUL, 200);
		}
	}

	public bool IsResetDailyReward(){
		bool ret = false;

		// While TimeManager reports a lost connection, this always returns false, so no reset is
		// offered offline.
		if (TimeManager.isDisconnet) {
			return ret;
		}

		double dif = TimeManager.GetDailyRewardTimeDif ();
		if (dif <= 0) {
			ret = true;
		}
		
		return ret;
	}

	public int GetCooldown (){
		double dif = TimeManager.GetDailyRewardTimeDif();
		// Clamps the result to between 0 and five DAILYREWARD_TIMEOFFSET_SINGLE plus 7200
		// (2*60*60); a difference of -30, for example, returns 0.
		if (dif > Config.DAILYREWARD_TIMEOFFSET_SINGLE * 5 + 2*60*60) {
			dif = Config.DAILYREWARD_TIMEOFFSET_SINGLE * 5 + 2*60*60;
		}

		if (dif < 0) {
			dif = 0;
		}
		return (int)dif;
	}

	public void FinishDailyReward(){
		// Only ResetDailyReward, or loading with no save data, sets the count back to 0.
		finishedDailyRewardCount++;
		SaveData ();
	}

	public void ResetDailyReward(){
		curDailyRewardItemId = new Vec2[5];
		curDailyRewardItemId [0] = new Vec2 (1970101, 30);
		curDailyRewardItemId [1] = new Vec2 (Config.LOOTID_SOUL, 100);
		curDailyRewardItemId [2] = new Vec2 (1970201, 30);
		curDailyRewardItemId [3] = new Vec2 (1980101, 1);
		curDailyRewardItemId [4] = new Vec2 (Config.LOOTID_SOUL, 200);

		// The reset time comes from TimeManager, and the claim count restarts at 0 before the new
		// state is written.
		lastTimeDailyReward = TimeManager.instance.GetCurrentTime ();
		finishedDailyRewardCount = 0;
		SaveData ();
	}

	public void SaveData(){
		string saveDataText = GetSaveDataText ();
		if (!Directory.Exists (Config.RuntimeData_PersistentPath)) {
			Directory.CreateDirectory (Config.RuntimeData_PersistentPath);
		}
		
		DataUtils.SaveStringToPath(saveDataText, Config.RuntimeData_PersistentPath + "dailyReward.bytes");
	}

	public string GetSaveDataText(){
		RuntimeData_DailyReward_SaveData saveData = new RuntimeData_DailyReward_SaveData ();
		saveData.deviceUniCode = SystemInfo.deviceUniqueIdentifier;
		saveData.apkVersion = Config.curAPKVer;
		
		saveData.lastTimeDailyReward = lastTimeDailyReward;
		saveData.finishedDailyRewardCount = finishedDailyRewardCount;
		saveData.curDailyRewardItemId = new Vec2[curDailyRewardItemId.Length];
		
		for (int j = 0; j < curDailyRewardItemId.Length; j++) {
			saveData.curDailyRewardItemId[j] = new Vec2 (curDailyRewardItemId[j].x, curDailyRewardItemId[j].y);
		}
		
		return JsonUtility.ToJson (saveData);
	}
}
