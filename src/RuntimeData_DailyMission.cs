/*
 * Manages three daily mission slots, where a null slot means empty, plus a lifetime count of
 * finished missions, and persists them as JSON in dailyMissionData.bytes. Progress arrives through
 * RuntimeData_DailyMissionItem.AddCount, which calls FinishDailyMission once the target is
 * reached. Finishing a mission unlocks count-based achievements, claiming its reward frees the
 * slot, and AddNewDailyMission refills an empty slot with a random unused mission. Each item
 * caches its static definition privately, so after loading from JSON that link is restored with
 * ResetStaticData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class RuntimeData_DailyMission
{
	public int finishedDailyMissionCount;
	public string lastTimeDailyMission = string.Empty;
	public RuntimeData_DailyMissionItem[] dailyMissionList = new RuntimeData_DailyMissionItem[3];

	public RuntimeData_DailyMission()
	{

	}
	
	public void InitRuntimeData_DailyMission()
	{
		string saveDataText = string.Empty;
		if(File.Exists(Config.RuntimeData_PersistentPath+"dailyMissionData.bytes"))
		{
			byte[] data = File.ReadAllBytes(Config.RuntimeData_PersistentPath+"dailyMissionData.bytes");
			saveDataText = DataUtils.GetString(data);
		}

		ResetDataByText(saveDataText);
	}

	public void ResetDataByText(string saveDataText)
	{
		RuntimeData_DailyMission_SaveData saveData = JsonUtility.FromJson(saveDataText, typeof(RuntimeData_DailyMission_SaveData)) as RuntimeData_DailyMission_SaveData;

		// Without a parsed save, the time stamp is empty and the finished count is 0. The slot
		// array is rebuilt, so no earlier missions survive.
		lastTimeDailyMission = saveData == null ? string.Empty : saveData.lastTimeDailyMission;
		finishedDailyMissionCount = saveData == null ? 0 : saveData.finishDailyMissionCount;
		dailyMissionList = new RuntimeData_DailyMissionItem[3];

		if(saveData != null)
		{
			// Saved items are placed by their own idx, which must lie between 0 and 2. The private
			// static-data link is not serialized by JsonUtility, so it is fetched again for each
			// item.
			for(int i = 0; i < saveData.dailyMissionList.Count; i++)
			{
				saveData.dailyMissionList[i].ResetStaticData();
				dailyMissionList[saveData.dailyMissionList[i].idx] = saveData.dailyMissionList[i];
			}
		}
		else
		{
			// default mission
			RuntimeData_DailyMissionItem dm;

			// Without a save, the three slots get a fixed default set. These are written to disk
			// only on the next SaveData, not here.
			dm = new RuntimeData_DailyMissionItem(0, 1051006);
			dailyMissionList[0] = dm;

			dm = new RuntimeData_DailyMissionItem(1, 1041001);
			dailyMissionList[1] = dm;
			
			dm = new RuntimeData_DailyMissionItem(2, 1011001);
			dailyMissionList[2] = dm;
		}
	}

	/// <summary>
	/// Fills only the first empty slot, stamps lastTimeDailyMission with the given time and saves.
	/// With no empty slot, nothing changes and nothing is saved.
	/// </summary>
	public void AddNewDailyMission(string curTimeStr)
	{
		for(int i = 0; i < dailyMissionList.Length; i++)
		{
			if(dailyMissionList[i] == null)
			{
				int tarId = 0;
				while(true)
				{
					// Draws again until an id held by no slot comes up, so the library must hold
					// more missions than there are occupied slots.
					int randId = UnityEngine.Random.Range(0, StaticDataManager.dailyMissionLib.dailyMissionList.Length);
					tarId = StaticDataManager.dailyMissionLib.dailyMissionList[randId].dailyMissionId;
					
					bool isExist = false;
					for(int j = 0; j < dailyMissionList.Length; j++)
					{
						if(dailyMissionList[j] != null)
						{
							if(tarId == dailyMissionList[j].dailyMissionId)
							{
								isExist = true;
								break;
							}
						}
					}

					if(!isExist)
					{
						// new mission exist not.
						RuntimeData_DailyMissionItem dm = new RuntimeData_DailyMissionItem(i, tarId);
						dailyMissionList[i] = dm;

						lastTimeDailyMission = curTimeStr;
						
						SaveData();
						return;
					}
				}
			}
		}
	}

	public void FinishDailyMission(int id)
	{
		for(int i = 0; i < dailyMissionList.Length; i++)
		{
			if(dailyMissionList[i] != null)
			{
				if(dailyMissionList[i].dailyMissionId == id)
				{
					dailyMissionList[i].isFinished = true;

					// ui
					UIManager.instance.achievementPanel.ShowUI_DailyMissionHint(dailyMissionList[i]);
					UIManager.instance.combatfieldPanel.missionFinishIcon.gameObject.SetActive(true);
					// The lifetime count feeds the E_FinishDailyMission achievements: going from 4
					// to 5 unlocks any unfinished one whose param1 is 5 or less.
					finishedDailyMissionCount++;
					for(int j = 0; j < StaticDataManager.achievementLib.achievementList.Length; j++)
					{
						if(StaticDataManager.achievementLib.achievementList[j].achievementType == EnumDefine.ENUM_AchievementType.E_FinishDailyMission)
						{
							int condCount = Fun.GetInt(StaticDataManager.achievementLib.achievementList[j].param1);
							if(finishedDailyMissionCount >= condCount)
							{
								if(!RuntimeDataManager.achievementData.GetAchievementFinished(StaticDataManager.achievementLib.achievementList[j].achievementId))
								{
									RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[j].achievementId, true);
								}
							}
						}
					}
				}
			}
		}

		// Saves even when no slot held the id.
		SaveData();
	}

	public void GetDailyMissionReward(int id)
	{
		for(int i = 0; i < dailyMissionList.Length; i++)
		{
			if(dailyMissionList[i] != null)
			{
				if(dailyMissionList[i].dailyMissionId == id)
				{
					// Only finished missions pay out. The slot is cleared after payment whatever
					// the reward type, so each reward is claimed once.
					if(dailyMissionList[i].isFinished)
					{
						StaticData_DailyMissionItem data = dailyMissionList[i].GetDailyMissionData();
						switch(data.dailyMissionRewardType)
						{
						case "Soul":
							int soulDelta = Fun.GetInt(data.dailyMissionRewardValue);
							// The new total comes from the current soul before the RPC goes out.
							// The RPC with PhotonTargets.All reaches every client including this
							// one, while the world data is set to the computed total.
							int finalCurSoul = CombatFieldInfo.instance.mainPlayer.soul + soulDelta;

							CombatFieldInfo.instance.mainPlayer.photonView.photonView.RPC("AdjustSoulNetwork", PhotonTargets.All, new object[] {soulDelta});
							RuntimeDataManager.worldData.SetCurSoul(finalCurSoul, true);
							break;
						case "Item":

							// The reward value is split into entries, and each entry is parsed to
							// a Vec2 before the whole list is added to resources.
							string[] rewardList = DataUtils.SplitStringToStringList(data.dailyMissionRewardValue);
							List<Vec2> itemList = new List<Vec2>();
							for(int k = 0; k < rewardList.Length; k++)
							{
								itemList.Add(Fun.GetVec2(rewardList[k]));	
							}
							RuntimeDataManager.resouceItemData.AddResource(itemList);
							break;
						}

						dailyMissionList[i] = null;
					}
				}
			}
		}

		SaveData();
	}

	public void DeleteDaiyMission(int id)
	{
		for(int i = 0; i < dailyMissionList.Length; i++)
		{
			if(dailyMissionList[i] != null)
			{
				if(dailyMissionList[i].dailyMissionId == id)
				{
					// Finished missions are kept so their reward can still be claimed. After
					// saving, TimeManager is asked to recalculate daily missions.
					if(!dailyMissionList[i].isFinished)
					{
						dailyMissionList[i] = null;
					}
				}
			}
		}

		SaveData();

		TimeManager.instance.RecalculateDailyMission(false);
	}

	public void SaveData()
	{
		SaveDataByText(GetSaveDataText());
	}

	public string GetSaveDataText()
	{
		RuntimeData_DailyMission_SaveData saveData = new RuntimeData_DailyMission_SaveData();
		
		// own basic data
		saveData.deviceUniCode = SystemInfo.deviceUniqueIdentifier;
		saveData.apkVersion = Config.curAPKVer;
		saveData.lastTimeDailyMission = lastTimeDailyMission;
		saveData.finishDailyMissionCount = finishedDailyMissionCount;

		// Only non-null slots are written, and each item keeps its slot through its idx. The list
		// holds the same item objects, so clearing it after serializing leaves the slots
		// untouched.
		saveData.dailyMissionList.Clear();
		for(int i = 0; i < dailyMissionList.Length; i++)
		{
			if(dailyMissionList[i] != null)
			{
				saveData.dailyMissionList.Add(dailyMissionList[i]);
			}
		}
		string dataStr = JsonUtility.ToJson(saveData);

		saveData.dailyMissionList.Clear();
		
		return dataStr;
	}
	
	public void SaveDataByText(string saveDataText)
	{
		// local save
		if(!Directory.Exists(Config.RuntimeData_PersistentPath))
		{
			Directory.CreateDirectory(Config.RuntimeData_PersistentPath);
		}
		DataUtils.SaveStringToPath(saveDataText, Config.RuntimeData_PersistentPath + "dailyMissionData.bytes");
	}
}

[Serializable]
public class RuntimeData_DailyMission_SaveData
{
	public List<RuntimeData_DailyMissionItem> dailyMissionList = new List<RuntimeData_DailyMissionItem>();
	public string lastTimeDailyMission;
	public int finishDailyMissionCount;

	public string apkVersion = string.Empty; 
	public string deviceUniCode = string.Empty;
}

[Serializable]
public class RuntimeData_DailyMissionItem
{
	public int idx;
	public int dailyMissionId;
	public int curCount;
	public bool isFinished;

	private StaticData_DailyMissionItem staticDailyMissionData;

	/// <summary>
	/// Starts a mission at count 0, unfinished, and links its static definition at once.
	/// </summary>
	public RuntimeData_DailyMissionItem(int i, int id)
	{
		idx = i;
		dailyMissionId = id;
		curCount = 0;
		isFinished = false;
		
		ResetStaticData();
	}

	public StaticData_DailyMissionItem GetDailyMissionData()
	{
		if(staticDailyMissionData == null)
		{
			ResetStaticData();
		}
		return staticDailyMissionData;
	}

	public void ResetStaticData()
	{
		staticDailyMissionData = StaticDataManager.dailyMissionLib.GetDailyMissionDataById(dailyMissionId);
	}

	/// <summary>
	/// Relies on the static link set by the constructor or ResetStaticData. With a target of 10, a
	/// count of 9 plus 1 reaches 10 and finishes the mission through the manager, which saves;
	/// counts below the target are not saved here.
	/// </summary>
	public void AddCount(int value)
	{
		curCount += value;
		if(curCount >= staticDailyMissionData.targetCount)
		{
			RuntimeDataManager.dailyMissionData.FinishDailyMission(dailyMissionId);
		}
	}
}
