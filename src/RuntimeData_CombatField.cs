/*
 * Holds the state of one combat run: the theme order, level counters, revive flags, the item pools
 * loot is drawn from, and per-role kill and death counts. ResetRuntimeData_CombatField rebuilds
 * all of it from the persistent equipment, passive and loot data, and it must run before the pools
 * or secret lookups are used. A kill updates the run's counts, then checks role-kill achievements
 * against the run and world totals together and advances matching daily missions. The unlock
 * methods record items unlocked during the run without duplicates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RuntimeData_CombatField
{
	public EnumDefine.ENUM_CombatFieldType combatFieldType;

	public List<EnumDefine.ENUM_SceneThemeType> themeList = new List<EnumDefine.ENUM_SceneThemeType>();
	public int curScenePrefixIdx;
	public int curLevel;

	public int mainPlayerGetSoul;

	public List<StaticData_LootItem> okWeaponList = new List<StaticData_LootItem>();
	public List<StaticData_LootItem> okArmorList = new List<StaticData_LootItem>();
	public List<StaticData_LootItem> okSkillList = new List<StaticData_LootItem>();
	public List<StaticData_LootItem> okPassiveList = new List<StaticData_LootItem>();
	public List<StaticData_LootItem> spawnedEquipList = new List<StaticData_LootItem>();
	public int curAttrPassiveCount;

	public bool isRevived;
	public bool isADRevived;
	public int reviveDebuffCount;

	public int followPetId;

	public List<int> unlockedEquipList = new List<int>();
	public List<int> unlockedPassiveList = new List<int>();

	public List<RuntimeData_WorldData_KDData> kdData = new List<RuntimeData_WorldData_KDData>();

	public bool isshowtutorial;

	/// <summary>
	/// Static, so every instance shares one secret table, and each reset clears and refills it. A
	/// true value means the item is still secret.
	/// </summary>
	public static Dictionary<int, bool> secretDic = new Dictionary<int, bool>();

	public string apkVersion = string.Empty; 
	public string deviceUniCode = string.Empty;

	public List<Vec2> spawnBuff = new List<Vec2>();

	public RuntimeData_CombatField()
	{

	}
	
	public void InitRuntimeData_CombatField()
	{

	}

	public void ResetRuntimeData_CombatField()
	{
		themeList.Clear();
		themeList.Add(EnumDefine.ENUM_SceneThemeType.E_Graveyard);
		themeList.Add(EnumDefine.ENUM_SceneThemeType.E_Forest);
		themeList.Add(EnumDefine.ENUM_SceneThemeType.E_Cave);    
		themeList.Add(EnumDefine.ENUM_SceneThemeType.E_Final);

		curScenePrefixIdx = 0;
		curLevel = 0;
		curAttrPassiveCount = 0;

		mainPlayerGetSoul = 0;
		isRevived = false;
		isADRevived = false;
		reviveDebuffCount = 0;

		followPetId = 0;

		ResetOKEquipList();

		okPassiveList.Clear();

		// A passive enters the pool when its lock flag is false. The pool holds the loot item
		// named by the passive's passiveResId, not the passive record.
		foreach(KeyValuePair<int, bool> pair in RuntimeDataManager.passiveData.passiveLockDic)
		{
			if(!pair.Value)
			{
				StaticData_RolePassiveItem passiveData = StaticDataManager.passiveLib.GetPassiveById(pair.Key);
				okPassiveList.Add(StaticDataManager.lootItemLib.GetLootItemById(passiveData.passiveResId));
			}
		}

		okSkillList.Clear();
		// Every skill item in the loot library is offered, with no lock check.
		for(int i = 0; i < StaticDataManager.lootItemLib.itemList_skill.Length; i++)
		{
			okSkillList.Add(StaticDataManager.lootItemLib.itemList_skill[i]);
		}

		secretDic.Clear();
		// Each item flagged isSecrect starts as secret. Item ids must be unique, because
		// Dictionary.Add throws on a repeated key.
		for(int i = 0; i < StaticDataManager.lootItemLib.itemList.Length; i++)
		{
			if(StaticDataManager.lootItemLib.itemList[i].isSecrect)
			{
				secretDic.Add(StaticDataManager.lootItemLib.itemList[i].itemId, true);
			}
		}

		spawnedEquipList.Clear();

		kdData.Clear();

		spawnBuff.Clear();

		unlockedEquipList.Clear();
		unlockedPassiveList.Clear();

		// Runs last and draws a fresh attribute passive count for the new run.
		ResetRuntimeAttrPassiveCount();
	}

	/// <summary>
	/// An equipment piece qualifies only when both its own lock flag and its equip type are
	/// unlocked. Armor goes to okArmorList, and every other equip type goes to okWeaponList.
	/// </summary>
	public void ResetOKEquipList()
	{
		okWeaponList.Clear();
		okArmorList.Clear();
		
		foreach(KeyValuePair<int, bool> pair in RuntimeDataManager.equipData.equipLockDic)
		{
			if(!pair.Value)
			{
				StaticData_EquipItem itemData = StaticDataManager.equipmentLib.GetEquipmentById(pair.Key);
				if(!RuntimeDataManager.equipData.GetEquipTypeLocked(itemData.equipType))
				{
					if(itemData.equipType == EnumDefine.ENUM_EquipType.E_Armor)
					{
						okArmorList.Add(StaticDataManager.lootItemLib.GetLootItemById(itemData.itemId));
					}
					else
					{
						StaticData_LootItem lootItemData = StaticDataManager.lootItemLib.GetLootItemById(itemData.itemId);
						okWeaponList.Add(StaticDataManager.lootItemLib.GetLootItemById(itemData.itemId));
					}
				}
			}
		}
	}

	/// <summary>
	/// Unknown ids count as not secret. A released id stays in the table with false until the next
	/// reset.
	/// </summary>
	public bool IsLootItemInSecret(int id)
	{
		if(secretDic.ContainsKey(id))
		{
			return secretDic[id];
		}
		return false;
	}

	public void ReleaseLootItemSecret(int id)
	{
		if(secretDic.ContainsKey(id))
		{
			secretDic[id] = false;
		}
	}

	/// <summary>
	/// Uses Unity's Random.Range, with x of the configured range as the lower bound and y as the
	/// upper.
	/// </summary>
	public void ResetRuntimeAttrPassiveCount()
	{
		curAttrPassiveCount = UnityEngine.Random.Range(Config.LOOT_ATTRPASSIVECOUNTRANGE.x, Config.LOOT_ATTRPASSIVECOUNTRANGE.y);
	}

	public void OnMainplayerGetSoul(int value)
	{
		mainPlayerGetSoul += value;
	}

	/// <summary>
	/// First bumps or creates this role's run entry, so the achievement check below, which reads
	/// those counts back, includes the current kill.
	/// </summary>
	public void OnPlayerKillRole(int rId)
	{
		bool isFinded = false;
		for(int i = 0; i < kdData.Count; i++)
		{
			if(kdData[i].roleId == rId)
			{
				kdData[i].killCount++;
				isFinded = true;
				break;
			}
		}

		if(!isFinded)
		{
			RuntimeData_WorldData_KDData kd = new RuntimeData_WorldData_KDData();
			kd.roleId = rId;
			kd.killCount = 1;

			kdData.Add(kd);
		}

		// recheck achievement
		List<StaticData_AchievementItem> checkAList = new List<StaticData_AchievementItem>();
		// Picks the role-count achievements whose role list contains the killed role.
		for(int i = 0; i < RuntimeDataManager.achievementData.unlockRoleCountAchievement.Count; i++)
		{
			for(int j = 0; j < RuntimeDataManager.achievementData.unlockRoleCountAchievement[i].param1List.Length; j++)
			{
				if(rId == Fun.GetInt(RuntimeDataManager.achievementData.unlockRoleCountAchievement[i].param1List[j]))
				{
					checkAList.Add(RuntimeDataManager.achievementData.unlockRoleCountAchievement[i]);
				}
			}
		}

		// Kills of every listed role are summed over both the run and the world record. For roles
		// A and B with param2 10, run kills of A 3 plus world kills of A 4 and B 2 make 9, which
		// does not unlock.
		for(int i = 0; i < checkAList.Count; i++)
		{
			int tarRoleId;
			int tmpKillCount = 0;
			for(int j = 0; j < checkAList[i].param1List.Length; j++)
			{
				tarRoleId = Fun.GetInt(checkAList[i].param1List[j]);
				for(int k = 0; k < kdData.Count; k++)
				{
					if(kdData[k].roleId == tarRoleId)
					{
						tmpKillCount += kdData[k].killCount;
						break;
					}
				}

				for(int k = 0; k < RuntimeDataManager.worldData.kdData.Count; k++)
				{
					if(RuntimeDataManager.worldData.kdData[k].roleId == tarRoleId)
					{
						tmpKillCount += RuntimeDataManager.worldData.kdData[k].killCount;
						break;
					}
				}
			}

			int condKillCount = Fun.GetInt(checkAList[i].param2);
			if(tmpKillCount >= condKillCount)
			{
				RuntimeDataManager.achievementData.UnlockAchievement(checkAList[i].achievementId, true);
			}
		}

		// kill role count mission
		for(int i = 0; i < RuntimeDataManager.dailyMissionData.dailyMissionList.Length; i++)
		{
			// Empty slots are skipped. Each unfinished E_KillRole mission whose role list holds
			// the killed role gains one count, and the break keeps it to one per kill even if the
			// role is listed twice.
			if(RuntimeDataManager.dailyMissionData.dailyMissionList[i] != null)
			{
				if(!RuntimeDataManager.dailyMissionData.dailyMissionList[i].isFinished)
				{
					StaticData_DailyMissionItem dailyMissionData = RuntimeDataManager.dailyMissionData.dailyMissionList[i].GetDailyMissionData();
					if(dailyMissionData.dailyMissionType == EnumDefine.ENUM_DailyMissionType.E_KillRole)
					{
						for(int j = 0; j < dailyMissionData.param1List.Length; j++)
						{
							if(rId == Fun.GetInt(dailyMissionData.param1List[j]))
							{
								RuntimeDataManager.dailyMissionData.dailyMissionList[i].AddCount(1);
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirrors the kill bookkeeping for deaths. A new entry starts with bekilledCount 1 and a kill
	/// count of 0, and no achievement or mission is checked.
	/// </summary>
	public void OnPlayerBeKilledByRole(int rId)
	{
		bool isFinded = false;
		for(int i = 0; i < kdData.Count; i++)
		{
			if(kdData[i].roleId == rId)
			{
				kdData[i].bekilledCount++;
				isFinded = true;
				break;
			}
		}

		if(!isFinded)
		{
			RuntimeData_WorldData_KDData kd = new RuntimeData_WorldData_KDData();
			kd.roleId = rId;
			kd.bekilledCount = 1;
			
			kdData.Add(kd);
		}
	}

	private void RecheckAchievement()
	{


	}

	public void ResetSpawnedEquipmentList()
	{
		spawnedEquipList.Clear();
	}

	/// <summary>
	/// Ignores ids already recorded, so each equipment id appears once per run.
	/// </summary>
	public void UnlockEquip(int unlockEquipId)
	{
		if(!unlockedEquipList.Contains(unlockEquipId))
		{
			unlockedEquipList.Add(unlockEquipId);
		}
	}

	/// <summary>
	/// Only a first unlock in this run triggers the check. The first E_UnlockItem achievement whose
	/// param1 equals the id is unlocked, and later matches are not examined.
	/// </summary>
	public void UnlockPassive(int unlockPassiveId)
	{
		if(!unlockedPassiveList.Contains(unlockPassiveId))
		{
			unlockedPassiveList.Add(unlockPassiveId);

			// unlock item achievement
			for(int i = 0; i < StaticDataManager.achievementLib.achievementList.Length; i++)
			{
				if(StaticDataManager.achievementLib.achievementList[i].achievementType == EnumDefine.ENUM_AchievementType.E_UnlockItem)
				{
					int param1 = Fun.GetInt(StaticDataManager.achievementLib.achievementList[i].param1);
					if(param1 == unlockPassiveId)
					{
						RuntimeDataManager.achievementData.UnlockAchievement(StaticDataManager.achievementLib.achievementList[i].achievementId, true);
						break;
					}
				}
			}
		}
	}
	
	public bool GetEquipUnlocked(int equipId)
	{
		for(int i = 0; i < unlockedEquipList.Count; i++)
		{
			if(unlockedEquipList[i] == equipId)
			{
				return true;
			}
		}

		return false;
	}
}
